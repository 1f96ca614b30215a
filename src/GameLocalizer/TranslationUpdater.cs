/*
 * Base component for a step that applies loaded translators, returning the coroutine that does it.
 */
namespace GameLocalizer
{
	using UnityEngine;

	public abstract class TranslationUpdater : MonoBehaviour
	{
		public abstract Coroutine Load( TranslatorHandle translators );
	}
}
