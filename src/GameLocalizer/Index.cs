/*
 * Holds the parsed index of localization sheets, mapping each locale to the list of sheet files
 * that exist for it. BuildFrom reads a decoded JSON table whose "sheets" entry maps each sheet
 * type name to a table keyed by locale code, and each of those entries holds a "filename". Until
 * BuildFrom finishes, or after SetError, the index is invalid, and locales, count and GetLocations
 * must not be used.
 */
namespace GameLocalizer
{
	using System.Collections.Generic;
	using H = System.Collections.Hashtable;
	using DE = System.Collections.DictionaryEntry;

	public class Index : Handle
	{
		public struct SheetLocation
		{
			public string sheetName;
			public string sheetLocation;
			public string baseLocation;

			public SheetLocation( string sheetName, string baseLocation, string location )
			{
				this.sheetName = sheetName;
				this.sheetLocation = location;
				this.baseLocation = baseLocation;
			}

			/// <summary>
			/// Full path is the base folder plus the file name, e.g. "Loc/" + "menu_fr.json" gives
			/// "Loc/menu_fr.json".
			/// </summary>
			public string location { get { return baseLocation + sheetLocation; } }
		}

		public enum IndexType
		{
			web,
			resources
		}

		// Base location: folder
		public string baseLocation { get; private set; }

		public Locale defaultLocale = new Locale( Language.English, Country.USA );

		public IndexType type;

		Dictionary<Locale, List<SheetLocation>> localeData;

		public Index( string baseLocation, IndexType type )
		{
			this.type = type;
			this.baseLocation = baseLocation;
		}

		public IEnumerable<Locale> locales { get { return localeData.Keys; } }
		public int count { get { return localeData.Count; } }
		public override bool isValid { get { return localeData != null; } }

		protected override void Invalidate()
		{
			localeData = null;
		}

		public List<SheetLocation> GetLocations( Locale l )
		{
			// Throws KeyNotFoundException for a locale that has no sheets in the index.
			return localeData[l];
		}

		public void BuildFrom( H data )
		{
			var result = new Dictionary<Locale, List<SheetLocation>>();
			H sheets = data["sheets"] as H;

			foreach( DE sheetTypeEntry in sheets )
			{
				H sheetTypeValues = sheetTypeEntry.Value as H;
				string sheetTypeName = sheetTypeEntry.Key as string;

				foreach( DE sheetLangEntry in sheetTypeValues )
				{
					H sheetLangValues = (H)sheetLangEntry.Value;
					string sheetLangName = sheetLangEntry.Key as string;

					// Setting file location
					string location = (string)sheetLangValues["filename"];

					// Parsing language
					Locale loc = Locale.LocaleFromIso( sheetLangName );
					// Entries whose code parses to the base language are skipped, so they never
					// appear among the locales.
					if( loc.language == Language.Base ) continue;

					// Creating list if needed
					if( !result.ContainsKey( loc ) ) result.Add( loc, new List<SheetLocation>() );

					// Adding sheetname, sheetlocation
					result[loc].Add( new SheetLocation( sheetTypeName, baseLocation, location ) );
				}
			}

			// Assigned only after the whole table is read, so isValid stays false if parsing
			// throws partway.
			localeData = result;
		}
	}
}
