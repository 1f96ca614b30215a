/*
 * Picks the index locale closest to the operating system locale, checking once per frame until the
 * index is either loaded or failed.
 */
namespace GameLocalizer
{
	using UnityEngine;
	using System.Collections;

	public class LocaleClosestMatchToOS : LocaleMatcher
	{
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
				Debug.LogError( "Error in index: " + index.error );
			}
			else
			{
				// osLocale is detected on first use and cached, so a later change of the system
				// setting is not seen.
				handle.BuildFrom( FindLocaleMatch( index, Locale.osLocale ), index );
			}
		}

		public static LocaleMatcher Create()
		{
			var go = new GameObject("LocaleClosestMatchToOS");
			var rt = go.AddComponent<LocaleClosestMatchToOS>();
			return rt;
		}
	}
}
