using UnityEngine;
using System.Collections.Generic;

using Translator = GameLocalizer.Translator;
using TranslatorData = GameLocalizer.TranslatorData;

// Texts and images of the loaded sheets. A missing key logs one warning and gives the key itself
// (or, for an image, a blank texture), so screens drawn before loading ends still work.
public static class Localization
{
	// Named only by the unused `Lang` aliases of the multiplayer screens.
	public enum Language {}

	static List<Translator> translators = new List<Translator>();
	static HashSet<string> warned = new HashSet<string>();

	public static void UpdateTranslators( GameLocalizer.Index index, List<Translator> translators )
	{
		Localization.translators = translators ?? new List<Translator>();
		Debug.Log( "Localization: " + Localization.translators.Count + " sheets loaded" );
	}

	public static string Translate( string key )
	{
		string k = StickyStrings.ToStickyLower( key );
		TranslatorData data;
		foreach( var t in translators )
		{
			if( t.entries.TryGetValue( k, out data ) ) return data.text;
		}
		Warn( key );
		return key;
	}

	public static string Translate( string key, params object[] args )
	{
		return string.Format( Translate( key ), args );
	}

	public static string TranslateSheet( string sheet, string key )
	{
		TranslatorData data;
		if( TryGet( sheet, key, out data ) ) return data.text;
		Warn( sheet + "/" + key );
		return key;
	}

	public static Texture2D GetImage( string sheet, string key )
	{
		TranslatorData data;
		if( TryGet( sheet, key, out data ) && data.image != null ) return data.image;
		Warn( sheet + "/" + key );
		return Imaging.blankTexture;
	}

	static bool TryGet( string sheet, string key, out TranslatorData data )
	{
		foreach( var t in translators )
		{
			if( t.sheetName == sheet ) return t.entries.TryGetValue( StickyStrings.ToStickyLower( key ), out data );
		}
		data = default(TranslatorData);
		return false;
	}

	static void Warn( string key )
	{
		if( warned.Add( key ) ) Debug.LogWarning( "Localization: no translation for '" + key + "'" );
	}
}
