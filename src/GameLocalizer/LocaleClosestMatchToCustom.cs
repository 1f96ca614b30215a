/*
 * Picks the index locale closest to a locale supplied at creation, checking once per frame until
 * the index is either loaded or failed.
 */
namespace GameLocalizer
{
	using UnityEngine;
	using System.Collections;
	using H = System.Collections.Hashtable;

	public class LocaleClosestMatchToCustom : LocaleMatcher
	{
		Locale locale; // set by matcher creator

		public override Coroutine Load( Index index, out LocaleSelection handle )
		{
			handle = new LocaleSelection();
			return StartCoroutine( LoadImpl( index, handle ) );
		}

		IEnumerator LoadImpl( Index index, LocaleSelection handle )
		{
			while( !index.isValid && !index.hasError ) yield return null;

			if( index.hasError )
			{
				// The selection handle is then left unbuilt and gets no error of its own.
				Debug.LogError( "Error in index: " + index.error );
			}
			else
			{
				handle.BuildFrom( FindLocaleMatch( index, locale ), index );
			}
		}

		public static LocaleMatcher Create( Locale customLocale )
		{
			var go = new GameObject("LocaleClosestMatchToCustom");
			var rt = go.AddComponent<LocaleClosestMatchToCustom>();
			// LoadImpl reads this after its wait loop, so it must be set before the first frame
			// passes; Create sets it at once.
			rt.locale = customLocale;
			return rt;
		}
	}
}
