namespace GameLocalizer
{
	using UnityEngine;

	public abstract class LocaleMatcher : MonoBehaviour
	{
		public abstract Coroutine Load( Index index, out LocaleSelection handle );

		protected static Locale FindLocaleMatch( Index index, Locale localeToMatch )
		{
			Locale? secondBest = null;

			Debug.Log( "matching language: " + localeToMatch );

			if( localeToMatch.language == Language.Unkown )
			{
				Debug.Log( "> locale unknown: " + index.defaultLocale );
				return index.defaultLocale;
			}

			// first, best match wins
			// second best is the same language, but another country
			// then same country, then default
			foreach( Locale l in index.locales )
			{
				// pass 1: complete match
				if( l.language == localeToMatch.language && l.country == localeToMatch.country )
				{
					Debug.Log( "> perfect match: " + l );
					return l;
				}

				// otherwise, we save a language match, to return it as second best option
				if( l.language == localeToMatch.language ) secondBest = l;

				// pass 2: third option, let's see if we match a country
				if( !secondBest.HasValue && localeToMatch.country != Country.Unkown && l.country == localeToMatch.country )
				{
					secondBest = l;
				}
			}

			// pass 3: still nothing, let's default
			if( !secondBest.HasValue ) secondBest = index.defaultLocale;
			Debug.Log( "> partial match: " + secondBest.Value );

			return secondBest.Value;
		}
	}
}
