/*
 * Turns a loaded sheet handle into one translator per sheet, in a coroutine. Load hands back an
 * empty handle at once, and LoadImpl fills it. LoadImpl waits until the sheet handle is ready or
 * has failed, then copies each entry's text. For entries that IsImage accepts, it also loads the
 * image, from the web or from Resources under the index's base location. The first failure sets
 * the handle's error and stops before BuildFrom.
 */
namespace GameLocalizer
{
	using UnityEngine;
	using System.Collections;
	using System.Collections.Generic;

	public class IndexTranslatorLoader : TranslatorLoader
	{
		public override Coroutine Load( SheetHandle sheet, out TranslatorHandle handle )
		{
			handle = new TranslatorHandle();
			return StartCoroutine( LoadImpl( sheet, handle ) );
		}

		IEnumerator LoadImpl( SheetHandle sheet, TranslatorHandle handle )
		{
			while( !sheet.isValid && !sheet.hasError ) yield return null;

			if( sheet.hasError )
			{
				handle.SetError( sheet.error );
				yield break;
			}

			var translators = new List<Translator>();
			foreach( var s in sheet.sheets )
			{
				var translator = new Translator( s.sheetName );
				foreach( var entry in s.dictionary )
				{
					// Stays null for entries that IsImage rejects, so plain text carries no
					// texture.
					Texture2D image = null;
					if( IsImage( entry.Value ) && sheet.index.type == Index.IndexType.web )
					{
						WWW www = new WWW( sheet.index.baseLocation + entry.Value );
						yield return www;
						if( !string.IsNullOrEmpty( www.error ) )
						{
							handle.SetError( www.error );
							yield break;
						}
						image = www.texture;
					}
					else if( IsImage( entry.Value ) )
					{
						// Strips the extension that GetImageExtension reports, because
						// Resources.Load takes paths without one.
						string path = sheet.index.baseLocation + entry.Value.Substring( 0, entry.Value.Length - GetImageExtension( entry.Value ).Length );
						image = Resources.Load( path ) as Texture2D;
						if( image == null )
						{
							handle.SetError( "Image not found: " + path );
							yield break;
						}
					}
					translator.entries.Add( entry.Key, new TranslatorData( entry.Value, image ) );
				}
				translators.Add( translator );
			}

			handle.BuildFrom( sheet.index, translators, sheet.locale );
		}

		public static TranslatorLoader Create()
		{
			var go = new GameObject("IndexTranslatorLoader");
			var rt = go.AddComponent<IndexTranslatorLoader>();
			return rt;
		}
	}
}
