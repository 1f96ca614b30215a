/*
 * Waits until the translator handle is loaded, then hands its index and translators to
 * Localization and records the locale now in use.
 */
namespace GameLocalizer
{
	using UnityEngine;
	using System.Collections;
	using System.Collections.Generic;

	using H = System.Collections.Hashtable;
	using AL = System.Collections.ArrayList;
	using T = TranslatorData;

	public class UpdateTranslators : TranslationUpdater
	{
		public UpdateTranslators() {}

		public override Coroutine Load( TranslatorHandle translators )
		{
			return StartCoroutine( LoadImpl( translators ) );
		}

		IEnumerator LoadImpl( TranslatorHandle translators )
		{
			while( !translators.isValid && !translators.hasError ) yield return null;
			// On a failed load nothing changes, so the previous translators and the used locale
			// stay in effect.
			if( translators.hasError ) yield break;
			// The handle converts implicitly to its List<Translator> here.
			Localization.UpdateTranslators( translators.index, translators );

			// Set only after the update, so usedLocale names the locale that was actually applied.
			Locale.usedLocale = translators.locale;
		}

		public static UpdateTranslators Create()
		{
			var go = new GameObject("UpdateTranslators");
			var rt = go.AddComponent<UpdateTranslators>();
			return rt;
		}
	}


}
