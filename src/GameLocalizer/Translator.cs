namespace GameLocalizer
{
	using System.Collections.Generic;

	// The translations of one sheet, by lower-cased key.
	public class Translator
	{
		public string sheetName;
		public Dictionary<string, TranslatorData> entries = new Dictionary<string, TranslatorData>();

		public Translator( string sheetName )
		{
			this.sheetName = sheetName;
		}
	}
}
