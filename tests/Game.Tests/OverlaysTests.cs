/*
 * Checks the GUI overlay layer by reading the controls recorded in the last repaint. One test
 * loads the overlays example scene and drives the mouse. Others paint single frames through a
 * small component whose OnGUI runs a given action. The rest check rectangle fitting arithmetic and
 * build nested regions to confirm that they follow their current parent after reparenting.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class OverlaysTests
	{
		static string[] Labels()
		{
			return GUI.lastRepaint.Select( c => c.text ).ToArray();
		}

		class Painter : MonoBehaviour
		{
			public System.Action paint;
			void OnGUI() { paint(); }
		}

		/// Runs one frame in which paint is called from OnGUI.
		static void Paint( System.Action paint )
		{
			EngineHost.Reset();
			// The action is set before the frame runs, so OnGUI has it on the first pass.
			new GameObject( "Painter" ).AddComponent<Painter>().paint = paint;
			EngineHost.Step();
		}

		static GUIRectangle Region( GUIContext context, Rect layout )
		{
			var region = new GameObject( "Region" ).AddComponent<GUIRectangle>();
			// The region is attached to its parent context before its layout rect is set.
			region.Init( context );
			region.basisRect = layout;
			return region;
		}

		[Fact]
		public void PlacedOverlaysDrawTheirTextAndTheSignUnderThePointerLoadsTheMenu()
		{
			EngineHost.Reset();
			Player.Scenes.Register();
			EngineHost.LoadScene( "OverlaysExample" );
			EngineHost.Run( 0.5f );
			Assert.Contains( "No Internet Available ", Labels() );
			Assert.Contains( "59.9", Labels() );
			Assert.DoesNotContain( Labels(), t => t.StartsWith( "ViewID" ) );

			EngineHost.SetMouse( new Vector2( 640, 360 ) );
			EngineHost.Step();
			// Two frames run after the pointer moves before the hover label is read.
			EngineHost.Step();
			Assert.Contains( "ViewID 7 InstID 0 Lvl 0 scene", Labels() );

			EngineHost.SetMouse( new Vector2( 890, 360 ) );
			EngineHost.PressKey( KeyCode.Mouse0 );
			EngineHost.Step();
			// Press in one frame and release in the next; a further frame lets the scene load
			// show.
			EngineHost.ReleaseKey( KeyCode.Mouse0 );
			EngineHost.Step();
			EngineHost.Step();
			Assert.Equal( "MainMenu", Application.loadedLevelName );
		}

		[Fact]
		public void DrawingHelpersDrawTheirWholeControlWithTheCallersColourAndSkin()
		{
			var rect = new Rect( 100, 100, 200, 40 );
			Paint( () => TextUtils.LabelWithOutline( rect, "HELLO", new GUIStyle(), Color.black ) );
			// The outlined label draws nine controls in all, and one of them sits exactly at rect.
			Assert.Equal( 9, GUI.lastRepaint.Count );
			Assert.Contains( GUI.lastRepaint, c => c.rect == rect );

			Paint( () => GUIUtils.DrawProgressBar( rect, 0.5f, Color.white, new Color( 0, 0, 0, 0.5f ) ) );
			// The second control carries the fill colour: white, written as rgba(1,1,1,1).
			Assert.Equal( "rgba(1,1,1,1)", GUI.lastRepaint[1].value );

			GUISkin skin = null;
			// The skin is captured only on the first call, inside OnGUI.
			Paint( () => { if( skin == null ) skin = GUI.skin; Stats.SimpleStatBar( rect, Imaging.blankTexture, 0.5f, Stats.DrainDirection.up ); } );
			Assert.Equal( "verticalscrollbar", skin.verticalScrollbar.name );

			EngineHost.Reset();
			Assert.NotNull( GUIStyles.GetStyle( "title" ) );
		}

		[Fact]
		public void FittingScalesToTheSmallerRatioAndCroppingToTheLarger()
		{
			var target = new IntRect( 0, 0, 200, 200 );
			// Fitting 100x50 into 200x200: ScaleToFit uses the smaller ratio, 2, giving 200x100
			// centred at y=50. ScaleAndCrop uses the larger ratio, 4, giving 400x200 centred at
			// x=-100.
			Assert.Equal( new IntRect( 0, 50, 200, 100 ), new IntRect( 0, 0, 100, 50 ).Fit( target, ScaleMode.ScaleToFit ) );
			Assert.Equal( new IntRect( -100, 0, 400, 200 ), new IntRect( 0, 0, 100, 50 ).Fit( target, ScaleMode.ScaleAndCrop ) );
		}

		[Fact]
		public void RegionsFollowTheParentTheyHaveNow()
		{
			EngineHost.Reset();
			GUICanvas canvas = null;
			GUIRectangle first = null, second = null, child = null, sibling = null;
			EngineHost.Build( () => {
				// laid out for half the screen
				canvas = new GameObject( "Layout" ).AddComponent<GUICanvas>();
				canvas.SetBasis( new Rect( 0, 0, 640, 360 ) );
				first = Region( canvas, new Rect( 0, 0, 320, 180 ) );
				second = Region( canvas, new Rect( 320, 180, 320, 180 ) );
				child = Region( first, new Rect( 10, 10, 100, 50 ) );
				sibling = Region( second, new Rect( 10, 10, 100, 50 ) );
			} );
			EngineHost.Step();

			sibling.basisRect = child.basisRect = new Rect( 20, 20, 100, 50 );
			// Layout basis (20, 20, 100, 50) inside first, at the origin, comes out doubled as
			// (40, 40, 200, 100).
			Assert.Equal( new Rect( 40, 40, 200, 100 ), child.currentRect );

			child.Reparent( second );
			second.basisRect = new Rect( 300, 100, 320, 180 );
			// Once reparented, child shares sibling's basis and parent, so moving second moves
			// both alike and moving first no longer affects child.
			Assert.Equal( sibling.currentRect, child.currentRect );
			first.basisRect = new Rect( 0, 200, 320, 180 );
			Assert.Equal( sibling.currentRect, child.currentRect );
		}
	}
}
