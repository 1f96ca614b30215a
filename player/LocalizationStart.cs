using GameLocalizer;

// Joins the localisation pipeline; its coroutines finish as frames run.
public static class LocalizationStart
{
	public static void Run( string indexLocation )
	{
		GameLocalizer.Index index;
		LocaleSelection selection;
		SheetHandle sheets;
		TranslatorHandle translators;

		IndexResourcesLoader.Create().Load( indexLocation, out index );
		LocaleClosestMatchToOS.Create().Load( index, out selection );
		SheetResourcesLoader.Create().Load( selection, out sheets );
		TranslatorResourcesLoader.Create().Load( sheets, out translators );
		UpdateTranslators.Create().Load( translators );
	}
}
