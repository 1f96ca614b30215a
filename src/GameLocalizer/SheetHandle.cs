/*
 * Holds the loaded translation sheets for one locale and turns each sheet's raw decoded table into
 * a string dictionary. BuildFrom expects every Sheet's hashtable to hold a "sheet" entry: Parse
 * unwraps that entry, and MakeDictionary converts its keys with StickyStrings and turns its values
 * into strings.
 */
namespace GameLocalizer
{
	using UnityEngine;
	using System.Collections;
	using System.Collections.Generic;

	using H = System.Collections.Hashtable;
	using D = System.Collections.Generic.Dictionary<string, string>;
	using AL = System.Collections.ArrayList;
	
	public class SheetHandle : Handle
	{
		public class Sheet
		{
			public string sheetName;
			public H hashtable;
			public D dictionary;

			public Sheet( string sheetName, H data )
			{
				this.sheetName = sheetName;
				this.hashtable = data;
			}
		}

		public Locale locale;

		List<Sheet> sheetData;
		public Index index { get; private set; }
		public override bool isValid { get { return sheetData != null; } }

		public SheetHandle()
		{

		}

		public IEnumerable<Sheet> sheets { get { return sheetData; } }

		public void BuildFrom( Index index, List<Sheet> data, Locale locale )
		{
			this.locale = locale;

			Debug.Log( "creating sheet handler with " + data.Count + " dictionaries" );
			this.index = index;

			foreach( var sheet in data )
			{
				// A malformed sheet gets a null dictionary and sets an error, and the loop still
				// goes on to the remaining sheets.
				sheet.dictionary = MakeDictionary( Parse( sheet.hashtable ) );
			}

			sheetData = data;
		}

		protected override void Invalidate()
		{
			sheetData = null;
		}

		protected H Parse( H ht )
		{
			if( ht.Contains( "sheet" ) && ht["sheet"] is H )
				return (H)ht["sheet"];
			else if( ht.ContainsKey( "sheet" ) && ht["sheet"] is AL && ((AL)ht["sheet"]).Count==0 )
				return new System.Collections.Hashtable();
			else SetError( "Error, provided hashtable does not contain a Hashtable called 'sheet'" );
			return null;
		}

		D MakeDictionary( H ht )
		{
			// Passes on Parse's failure as a null dictionary instead of throwing.
			if( ht == null ) return null;
			
			var d = new Dictionary<string, string>();
			foreach( DictionaryEntry e in ht )
			{
				string key = StickyStrings.ToStickyLower( e.Key.ToString() );
				string val = e.Value.ToString();
				// Add throws ArgumentException if two keys convert to the same string.
				d.Add( key, val );
			}
			return d;
		}

		
	}
}
