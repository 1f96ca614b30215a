namespace GameLocalizer
{
	using System;
	using UnityEngine;

	public struct Locale
	{
		public Language language;
		public Country country;

		public Locale( Language language, Country country )
		{
			this.language = language;
			this.country = country;
		}

		static Locale _osLocale;
		static bool osLocaleWasSet = false;

		public static Locale osLocale
		{
			get
			{
				if( !osLocaleWasSet )
				{
					_osLocale = GetOSLocale();
					osLocaleWasSet = true;
				}
				return _osLocale;
			}
		}

		public static Locale usedLocale { get; set; }

		private static Locale GetOSLocale()
		{
			string language, country;

			#if UNITY_ANDROID && !UNITY_EDITOR 
			using( var localeClass = new AndroidJavaClass("java.util.Locale") )
			using( var defaultLocale = localeClass.CallStatic<AndroidJavaObject>("getDefault") )
			{
			  language = defaultLocale.Call<string>("getLanguage");
			  country = defaultLocale.Call<string>("getCountry");
			  
			  Debug.Log( "Strings from AndroidLocale: " + language + " " + country );
			}


			#elif UNITY_STANDALONE // Windows, Mac, Linux
			language = System.Threading.Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName;
			country = System.Threading.Thread.CurrentThread.CurrentCulture.Name;
			country = country.Substring( country.IndexOf('-') + 1 );
			#else
			language = "en";
			country = "US";
			#endif

			return new Locale( LanguageFromIso(language), CountryFromIso(country) );
		}

		public override string ToString()
		{
			return string.Format( "[Locale] {0}-{1}", language, country );
		}

		public static Locale LocaleFromIso( string code )
		{
			var split = code.Split('-');
			Language l = LanguageFromIso( split[0] );
			Country c = CountryFromIso( split.Length>1 ? split[1] : split[0] );
			return new Locale( l, c );
		}

		public static Language LanguageFromIso( string code )
		{
			switch( code.ToLower() )
			{
				case "tw":
				case "zh":			return Language.Chinese;
				case "el":			return Language.Greek;
				case "nl":			return Language.Dutch;
				case "en":			return Language.English;
				case "fr":			return Language.French;
				case "de":			return Language.German;
				case "pt":			return Language.Portuguese;
				case "ru":			return Language.Russian;
				case "es":
				case "la":			return Language.Spanish;
				case "th":			return Language.Thai;
				case "hu":			return Language.Hungarian;
				case "ja":			return Language.Japanese;
				case "fi":			return Language.Finnish;
				case "it":			return Language.Italian;
				case "da":			return Language.Danish;
				case "cs":			return Language.Czech;
				case "ko":			return Language.Korean;
				case "ro":			return Language.Romanian;
				case "no":			return Language.Norwegian;
				case "sv":			return Language.Swedish;
				case "pl":			return Language.Polish;
				case "tr":			return Language.Turkish;
				case "base":		return Language.Base;
				default:			return Language.Unkown;
			}
		}
	
	
		public static Country CountryFromIso( string code )
		{
			switch( code.ToLower() )
			{
				case "hk":			return Country.HongKong;
				case "el":
				case "gr":			return Country.Greece;
				case "nl":			return Country.Netherlands;
				case "be":			return Country.Belgium;
				case "us":			return Country.USA;
				case "de":			return Country.Germany;
				case "br":			return Country.Brazil;
				case "ru":			return Country.Russia;
				case "es":			return Country.Spain;
				case "la":
				case "es_419":		return Country.LatinAmerica;
				case "th":			return Country.Thailand;
				case "hu":			return Country.Hungary;
				case "jp":
				case "ja":			return Country.Japan;
				case "fi":			return Country.Finland;
				case "it":			return Country.Italy;
				case "ko":			return Country.Korea;
				case "ro":			return Country.Romania;
				case "no":			return Country.Norway;
				case "da":			return Country.Denmark;
				case "cs":			return Country.CzechRepublic;
				case "sv":			return Country.Sweden;
				case "pl":			return Country.Poland;
				case "tr":			return Country.Turkey;
				case "au":			return Country.Australia;
				case "tw":
				case "zh_tw":		return Country.Taiwan;
				default:			return Country.Unkown;
			}
		}
	}
}
