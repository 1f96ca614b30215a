/*
 * Base component for building translators from a loaded sheet, with helpers that tell image
 * references apart from plain text.
 */
namespace GameLocalizer
{
	using UnityEngine;
	using System.Collections;

	using H = System.Collections.Hashtable;
	using AL = System.Collections.ArrayList;
	using SheetData = GameLocalizer.SheetHandle.Sheet;

	public abstract class TranslatorLoader : MonoBehaviour
	{
		public readonly static string[] IMAGE_EXTENSIONS = new string[]{".jpg", ".jpeg", ".png", ".gif"};

		protected static string GetImageExtension( string val )
		{
			foreach( var ext in IMAGE_EXTENSIONS )
			{			
				// Case-sensitive suffix check, so "Logo.PNG" is not taken as an image.
				if( val.EndsWith( ext ) ) return ext;
			}
			return string.Empty;
		}

		protected static bool IsImage( string s )
		{
			string ext = GetImageExtension( s );
			if( !string.IsNullOrEmpty( ext ) )
			{
				// Values that have an image extension but start with "http" are treated as remote
				// links, not images.
				return !s.StartsWith("http");
			}
			return false;
		}

		public abstract Coroutine Load( SheetHandle sheet, out TranslatorHandle handle );
	}
}
