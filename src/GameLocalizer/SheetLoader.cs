namespace GameLocalizer
{
	using UnityEngine;
	using System.Collections;

	using H = System.Collections.Hashtable;
	using SheetData = GameLocalizer.SheetHandle.Sheet;


	#if UNITY_STANDALONE_WIN
	#endif

	public abstract class SheetLoader : MonoBehaviour
	{
		public abstract Coroutine Load( LocaleSelection selector, out SheetHandle handle );
	}
}
