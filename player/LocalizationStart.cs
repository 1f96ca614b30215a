using GameLocalizer;

// Joins the localisation pipeline; its coroutines finish as frames run. A web index (indexUrl) has its
// sheets loaded through WWW, the resources index through Resources; a language picks the closest locale to it instead of the OS locale.
public static class LocalizationStart
{
	public static TranslatorHandle Run( string indexLocation, string language = null, string indexUrl = null )
	{
		GameLocalizer.Index index;
		LocaleSelection selection;
		SheetHandle sheets;
		TranslatorHandle translators;

		if( indexUrl != null ) IndexWebLoader.Create().Load( indexUrl, out index );
		else IndexResourcesLoader.Create().Load( indexLocation, out index );
		if( language != null ) LocaleClosestMatchToCustom.Create( Locale.LocaleFromIso( language ) ).Load( index, out selection );
		else LocaleClosestMatchToOS.Create().Load( index, out selection );
		IndexSheetLoader.Create().Load( selection, out sheets );
		IndexTranslatorLoader.Create().Load( sheets, out translators );
		UpdateTranslators.Create().Load( translators );
		return translators;
	}
}
