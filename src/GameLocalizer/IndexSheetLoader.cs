/*
 * Loads the localisation sheets for the selected locale in a coroutine. Load returns an empty
 * handle at once, and LoadImpl fills it later. LoadImpl waits until the locale selection is ready
 * or has failed. It then reads each sheet location the index lists for that locale, from the web
 * or from Resources depending on the index type. Each sheet is decoded as JSON, and the handle is
 * built from the whole list. The first failure sets the handle's error and stops before BuildFrom.
 */
namespace GameLocalizer
{
	using UnityEngine;
	using System.Collections;
	using System.Collections.Generic;

	using H = System.Collections.Hashtable;
	using SheetData = GameLocalizer.SheetHandle.Sheet;

	public class IndexSheetLoader : SheetLoader
	{
		public override Coroutine Load( LocaleSelection selector, out SheetHandle handle )
		{
			handle = new SheetHandle();
			return StartCoroutine( LoadImpl( selector, handle ) );
		}

		IEnumerator LoadImpl( LocaleSelection selector, SheetHandle handle )
		{
			while( !selector.isValid && !selector.hasError ) yield return null;

			if( selector.hasError )
			{
				handle.SetError( selector.error );
				yield break;
			}

			var data = new List<SheetData>();
			foreach( var location in selector.index.GetLocations( selector.selectedLocale ) )
			{
				string text;
				if( selector.index.type == Index.IndexType.web )
				{
					WWW www = new WWW( location.location );
					yield return www;
					if( !string.IsNullOrEmpty( www.error ) )
					{
						handle.SetError( www.error );
						yield break;
					}
					text = www.text;
				}
				else
				{
					// Resources.Load takes paths without an extension, so "sheets/en.json" becomes
					// "sheets/en".
					string path = System.IO.Path.ChangeExtension( location.location, null );
					TextAsset rawData = Resources.Load( path ) as TextAsset;
					if( rawData == null )
					{
						handle.SetError( "Sheet not found: " + path );
						yield break;
					}
					text = rawData.text;
				}

				H sheet = JSON.JsonDecode( text ) as H;
				if( sheet == null )
				{
					handle.SetError( "JSON error: " + JSON.GetLastErrorSnippet() );
					yield break;
				}
				data.Add( new SheetData( location.sheetName, sheet ) );
			}

			// Reached only when every location loaded; the sheets keep the index's order.
			handle.BuildFrom( selector.index, data, selector.selectedLocale );
		}

		/// <summary>
		/// Each call makes a new GameObject that holds the loader and runs its coroutines.
		/// </summary>
		public static SheetLoader Create()
		{
			var go = new GameObject("IndexSheetLoader");
			var rt = go.AddComponent<IndexSheetLoader>();
			return rt;
		}
	}
}
