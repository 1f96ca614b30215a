/*
 * Tracks an asynchronous load: pending until valid data or an error message appears.
 */
namespace GameLocalizer
{
	using UnityEngine;

	public abstract class Handle : IHandle
	{
		private string _error = null;

		public bool hasError { get { return _error != null; } }
		public string error { get { return _error ?? string.Empty; } }

		public abstract bool isValid { get; }

		protected abstract void Invalidate();

		public void SetError( string error )
		{
			// Drops the data first, so once failed the handle also reports not valid.
			Invalidate();
			_error = error;
		}
	}
}
