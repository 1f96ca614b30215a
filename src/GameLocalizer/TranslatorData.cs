namespace GameLocalizer
{
	using UnityEngine;

	// One translated entry of a sheet: its text, and the image it names (null for plain text).
	public struct TranslatorData
	{
		public string text;
		public Texture2D image;

		public TranslatorData( string text, Texture2D image )
		{
			this.text = text;
			this.image = image;
		}
	}
}
