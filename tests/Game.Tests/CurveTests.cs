/*
 * Checks the game's curve and colour code against exact expected values: Bezier evaluation,
 * arc-length moves and closest-point searches, CurveObject joining control points and its Invert,
 * Center and Scale edits, HSBA conversion, ColorPicker fields, colour text under a comma-decimal
 * culture, and the gradient effect's texture. Near compares vectors by distance because curve
 * results come from float arithmetic. Only the tests that create GameObjects call EngineHost.Reset
 * first.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class CurveTests
	{
		/// <summary>
		/// Passes when the two vectors lie closer than tolerance, 1e-3 by default.
		/// </summary>
		static void Near( Vector3 expected, Vector3 actual, float tolerance = 1e-3f )
		{
			Assert.True( ( expected - actual ).magnitude < tolerance, "expected " + expected + ", got " + actual );
		}

		[Fact]
		public void BezierEvaluatesMovesByArcLengthAndFindsTheClosestPoint()
		{
			var arch = new Bezier( Vector3.zero, Vector3.up, new Vector3( 1, 1, 0 ), Vector3.right );
			// With control points 0, up, (1,1,0) and right, t = 0.5 weighs them 1/8, 3/8, 3/8,
			// 1/8, giving (0.5, 0.75, 0); the derivative 3[(P1-P0)/4 + (P2-P1)/2 + (P3-P2)/4] is
			// (1.5, 0, 0).
			Near( new Vector3( 0.5f, 0.75f, 0 ), arch.Evaluate( 0.5f ) );
			Near( new Vector3( 1.5f, 0, 0 ), arch.Derivative( 0.5f ) );
			float time;
			// The arch is symmetric about x = 0.5, so from (0.5, 2, 0), straight above its peak,
			// the closest point is the peak at time 0.5.
			Near( new Vector3( 0.5f, 0.75f, 0 ), arch.ClosestPointOnCurveBinary( new Vector3( 0.5f, 2, 0 ), 12, out time ) );
			Assert.Equal( 0.5f, time, 3 );
			// (3, -1, 0) lies past the end point (1, 0, 0), so the search is expected to stop at
			// time exactly 1.
			Near( Vector3.right, arch.ClosestPointOnCurve( new Vector3( 3, -1, 0 ), 20, out time ) );
			Assert.Equal( 1f, time );

			// x = 3t^3: half the length is reached at t = 0.5^(1/3)
			var bunched = new Bezier( Vector3.zero, Vector3.zero, Vector3.zero, new Vector3( 3, 0, 0 ) );
			Assert.Equal( 3f, bunched.length, 3 );
			Assert.Equal( 0.7937f, bunched.Reparameterize( 0.5f, 8 ), 3 );
			float distance = 5f;
			// From t = 0.7937 only 1.5 of the 3 units remain, so a request of 5 stops at the end
			// and distance comes back as the 1.5 actually covered.
			Near( new Vector3( 3, 0, 0 ), bunched.MoveOverCurve( 0.7937f, ref distance, 8, out time ) );
			Assert.Equal( 1.5f, distance, 2 );
		}

		[Fact]
		public void CurveObjectJoinsItsPointsAndStraightensStraightSegments()
		{
			EngineHost.Reset();
			var path = new GameObject( "Path" ).AddComponent<CurveObject>();
			path.points = new List<CurveControlPoint> {
				new CurveControlPoint( Vector3.zero, Vector3.forward ),
				new CurveControlPoint( new Vector3( 0, 0, 10 ), Vector3.forward ),
				new CurveControlPoint( new Vector3( 10, 0, 20 ), Vector3.right ) };
			var curve = (CompoundedCurve)path.curve;

			Near( Vector3.zero, curve.Evaluate( 0 ) );
			Near( new Vector3( 10, 0, 20 ), curve.Evaluate( 1 ) );
			// the straight first segment became a Line: constant velocity, where its Bezier would speed up
			Near( new Vector3( 0, 0, 10 ), curve.Derivative( 0.05f ) );
			Near( new Vector3( 0, 0, 10 ), curve.Derivative( 0.2f ) );
			// The last segment turns from forward to right, so it is expected to stay a Bezier.
			Assert.IsType<Bezier>( curve.Segment( curve.length - 1 ) );
			float time;
			// (-5, 0, 5) lies beside the straight first segment, so its closest point is (0, 0,
			// 5), five units along the path.
			Near( new Vector3( 0, 0, 5 ), curve.ClosestPointOnCurve( new Vector3( -5, 0, 5 ), 50, out time ) );
			Assert.Equal( 5f / curve.length, time, 3 );
		}

		[Fact]
		public void CurveObjectEditsRebuildTheCurveItHasBuilt()
		{
			EngineHost.Reset();
			var path = new GameObject( "Path" ).AddComponent<CurveObject>();
			var start = new CurveControlPoint( Vector3.zero, Vector3.forward );
			start.ctrlOut = 6;
			path.points = new List<CurveControlPoint> { start, new CurveControlPoint( new Vector3( 10, 0, 10 ), Vector3.right ) };
			var before = path.curve;
			Vector3 end = before.Evaluate( 1 ), late = before.Evaluate( 0.75f );

			// inverted, the path runs back over the same shape, though its handles differ in length
			path.Invert();
			Near( end, path.curve.Evaluate( 0 ) );
			Near( late, path.curve.Evaluate( 0.25f ) );

			// the points' centre moves to the object at the origin, then the object's scale goes into them
			path.Center();
			// After Invert the path starts at the old end (10, 0, 10); taking off the points'
			// centre (5, 0, 5) leaves (5, 0, 5).
			Near( new Vector3( 5, 0, 5 ), path.curve.Evaluate( 0 ) );
			path.transform.localScale = new Vector3( 2, 1, 1 );
			path.Scale();
			// The end is now the old start, (0, 0, 0) - (5, 0, 5) = (-5, 0, -5), and doubling x
			// gives (-10, 0, -5).
			Near( new Vector3( -10, 0, -5 ), path.curve.Evaluate( 1 ) );
		}

		/// <summary>
		/// Hue is a fraction of the colour circle: for (0.4, 0.2, 0.8) blue is the maximum, so hue
		/// = (4 + (r - g)/(max - min))/6 = (4 + 1/3)/6 = 13/18, saturation (max - min)/max = 0.75
		/// and brightness the maximum 0.8; grey gets hue and saturation 0.
		/// </summary>
		[Theory]
		[InlineData( 1f, 0.5f, 0f, 1f, 1f / 12, 1f, 1f )]
		[InlineData( 0.5f, 0.5f, 0.5f, 0.3f, 0f, 0f, 0.5f )]
		[InlineData( 0.4f, 0.2f, 0.8f, 1f, 13f / 18, 0.75f, 0.8f )]
		public void HsbaConvertsFromRgbAndBack( float r, float g, float b, float a, float hue, float saturation, float brightness )
		{
			var rgb = new Color( r, g, b, a );
			var hsba = (HSBAColor)rgb;
			Assert.Equal( hue, hsba.hue, 4 );
			Assert.Equal( saturation, hsba.saturation, 4 );
			Assert.Equal( brightness, hsba.brightness, 4 );
			Assert.Equal( a, hsba.alpha );
			Assert.True( rgb == (Color)hsba, "back to " + (Color)hsba );
		}

		[Fact]
		public void ColorPickerKeepsItsColourAndPicksFromItsFields()
		{
			var orange = new Color( 1f, 0.5f, 0f, 1f );
			Assert.True( orange == new ColorPicker( orange ).color );

			var picker = new ColorPicker( Color.red,
				new ColorPicker.SubSelector( new Rect( 0, 0, 90, 90 ), ColorPicker.ColorType.hue, ColorPicker.ColorType.saturation ),
				new ColorPicker.SubSelector( new Rect( 0, 100, 90, 10 ), ColorPicker.ColorType.brightness ) );
			// x = 30 of 90 is a third of the hue circle, green; at y = 0 the saturation is full.
			Assert.True( Color.green == picker.GetColor( new Vector2( 30, 0 ) ) );
			// x = 45 of 90 in the brightness field sets brightness 0.5 while the green of the
			// previous pick stays, giving (0, 0.5, 0).
			Assert.True( new Color( 0, 0.5f, 0, 1 ) == picker.GetColor( new Vector2( 45, 105 ) ) );
		}

		[Fact]
		public void ColourFloatsReadBackWhereCommasSeparateDecimals()
		{
			CultureInfo culture = CultureInfo.CurrentCulture;
			var comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
			comma.NumberFormat.NumberDecimalSeparator = ",";
			comma.NumberFormat.NumberGroupSeparator = ".";
			// With a comma as decimal separator, anything formatted or parsed by the current
			// culture would write 0.5 as 0,5; the colour must still come back unchanged.
			CultureInfo.CurrentCulture = comma;
			try
			{
				var colour = new Color( 1f, 0.5f, 0.25f, 0.75f );
				Assert.True( colour == Imaging.ParseColorFloats( Imaging.ToColorFloats( colour ) ) );
			}
			finally
			{
				// Restored in finally so later tests on this thread see the old culture even if
				// the assertion fails.
				CultureInfo.CurrentCulture = culture;
			}
		}

		class Gradient : GradientMultiplier
		{
			/// <summary>
			/// The material is static in GradientMultiplier, so this reads the _Gradient texture
			/// the last render set.
			/// </summary>
			public static Texture current { get { return material.GetTexture( "_Gradient" ); } }
		}

		[Fact]
		public void GradientDestroysTheTextureItReplaces()
		{
			EngineHost.Reset();
			var gradient = new GameObject( "Camera" ).AddComponent<Gradient>();
			gradient.OnRenderImage( null, null );
			Texture old = Gradient.current;
			gradient.top = Color.red;
			gradient.OnRenderImage( null, null );
			// The first render made a texture; after top changes the second render must destroy
			// it, and a destroyed Object compares equal to null.
			Assert.True( old == null );
			Assert.True( Gradient.current != null );
		}
	}
}
