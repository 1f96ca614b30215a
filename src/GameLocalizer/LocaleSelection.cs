/*
 * Result of a locale matcher: the chosen locale together with the index it came from, valid once
 * BuildFrom has set the index.
 */
namespace GameLocalizer
{
	public class LocaleSelection : Handle
	{
		public Index index { get; private set; }
		public Locale selectedLocale { get; private set; }

		public override bool isValid { get { return index != null; } }
		
		public void BuildFrom( Locale locale, Index index )
		{
			this.selectedLocale = locale;
			this.index = index;
		}

		protected override void Invalidate()
		{
			index = null;
		}
	}
}
