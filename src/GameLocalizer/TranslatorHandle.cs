/*
 * Holds the translators built for one locale and the index they came from; the handle is valid
 * once BuildFrom supplies a list.
 */
namespace GameLocalizer
{
	using System.Collections.Generic;

	public class TranslatorHandle : Handle
	{
		List<Translator> translators;
		public Index index { get; private set; }
		public Locale locale { get; private set; }

		public override bool isValid { get { return translators != null; } }
		
		public TranslatorHandle()
		{
			
		}

		public void BuildFrom( Index index, List<Translator> translators, Locale locale )
		{
			this.locale = locale;
			this.index = index;
			this.translators = translators;
		}

		protected override void Invalidate()
		{
			translators = null;
			index = null;
		}

		/// <summary>
		/// Lets the handle be passed wherever a List&lt;Translator&gt; is expected; the result is
		/// null while the handle is unloaded or failed.
		/// </summary>
		public static implicit operator List<Translator>( TranslatorHandle t )
		{
			return t.translators;
		}
	}
}
