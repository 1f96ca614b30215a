/*
 * Base for asynchronous requests. Start runs the subclass's DoHandle coroutine inside a wrapper
 * that honours pause and cancel and tracks state. It raises onComplete only if the request was not
 * cancelled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Script that executes and returns a result when completed.
/// </summary>
public abstract class Request<T> {

	public T result { get; protected set; }
	public RequestState state { get; private set; }

    protected abstract IEnumerator DoHandle();
    public event Action<Request<T>> onCancelled;
    public event Action<Request<T>> onComplete;

	public Coroutine Start() {
		return Coroutines.Run(Handle());
	}

	private IEnumerator Handle() {
		// A second Start while the request is running or paused exits at once; after DONE or
		// CANCELLED, DoHandle runs again.
		if (state == RequestState.PENDING || state == RequestState.PAUSED)
			yield break;
		
		state = RequestState.PENDING;
		IEnumerator process = DoHandle();
		// While paused, short-circuiting skips MoveNext, so the subclass coroutine stays frozen
		// while this one yields null each frame.
		while (state != RequestState.CANCELLED && (state == RequestState.PAUSED || process.MoveNext())) {
			if (state == RequestState.PAUSED) {
				yield return null;
			}
			else {
				yield return process.Current;
			}
		}

		if (state != RequestState.CANCELLED) {
			state = RequestState.DONE;
			if (onComplete != null) onComplete(this);
		}
	}

	public void Pause() {
		if (state == RequestState.PENDING)
			state = RequestState.PAUSED;
	}
	
	public void Unpause() {
		if (state == RequestState.PAUSED)
			state = RequestState.PENDING;
	}

	public void Cancel() {
		state = RequestState.CANCELLED;
		if (onCancelled != null) onCancelled(this);
	}
}
