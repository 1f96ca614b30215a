namespace GameLocalizer
{
	using UnityEngine;
	using System.Collections;
	using H = System.Collections.Hashtable;

	#if UNITY_STANDALONE_WIN
	#endif
	using System.Collections.Generic;

	public abstract class IndexLoader : MonoBehaviour
	{
		public abstract Coroutine Load( string location, out Index index );
	}

	public class IndexResourcesLoader : IndexLoader
	{
		public override Coroutine Load( string location, out Index index )
		{
			string folder = location.Substring( 0, location.LastIndexOf('/')+1 );
			index = new Index( folder, Index.IndexType.resources );

			// loading raw index info
			TextAsset rawData = Resources.Load( location ) as TextAsset;
			H indexfile = (H)JSON.JsonDecode( rawData.text );
			index.BuildFrom( indexfile );
			
			return null;
		}

		public static IndexLoader Create()
		{
			var go = new GameObject("IndexResourcesLoader");
			var rt = go.AddComponent<IndexResourcesLoader>();
			return rt;
		}
	}

	public class IndexWebLoader : IndexLoader
	{
		string url;

		public override Coroutine Load( string location, out Index index )
		{
			string folder = location.Substring( 0, location.LastIndexOf('/')+1 );
			index = new Index( folder, Index.IndexType.web );

			return StartCoroutine( LoadImpl( location, index ) );
		}

		IEnumerator LoadImpl( string location, Index index )
		{
			WWW www = new WWW( location );
			yield return www;
			if( !string.IsNullOrEmpty( www.error ) )
			{
				index.SetError( www.error );
			}
			else
			{
				try
				{
					var parsed = JSON.JsonDecode( www.text );
					index.BuildFrom( (H)parsed );
				}
				catch
				{
					index.SetError( "JSON error: " + JSON.GetLastErrorSnippet() );
				}
			}
		}

		public static IndexLoader Create()
		{
			var go = new GameObject("IndexWebLoader");
			var rt = go.AddComponent<IndexWebLoader>();
			return rt;
		}
	}



}
