/*
 * Converts between Unity layer masks, layer numbers and layer names, using one bit per layer.
 */
using UnityEngine;
using System.Collections.Generic;

public static class Physical
{
	public static int ToLayerNumber( LayerMask mask )
	{
		for( int i = 0; i < 32; i++ )
		{
			// Matches single-bit masks only: a mask of 8 gives 3, while 0 or a mask covering
			// several layers falls through to 0.
			if( 1 << i == (int)mask ) return i;
		}
		return 0;
	}

	public static string ToLayerName( LayerMask mask )
	{
		return LayerMask.LayerToName( ToLayerNumber( mask ) );
	}

	public static LayerMask[] EnumerateLayers( LayerMask mask )
	{
		var layers = new List<LayerMask>();
		for( int i = 0; i < 32; i++ )
		{
			// e.g. a mask of 5 gives two single-bit masks, 1 and 4.
			if( ( 1 << i & mask.value ) != 0 ) layers.Add( (LayerMask)( 1 << i ) );
		}
		return layers.ToArray();
	}

	public static LayerMask GetLayer( int number )
	{
		return (LayerMask)( 1 << number );
	}

	public static LayerMask GetLayer( string name )
	{
		// NameToLayer returns -1 for an unknown name, and C# masks the shift count, so 1 << -1
		// sets the top bit.
		return (LayerMask)( 1 << LayerMask.NameToLayer( name ) );
	}

	public static bool ContainsLayer( LayerMask mask, string layerName )
	{
		return ( (int)mask & (int)GetLayer( layerName ) ) != 0;
	}

	public static bool ContainsLayer( LayerMask mask, int layer )
	{
		return ( (int)mask & (int)GetLayer( layer ) ) != 0;
	}
}
