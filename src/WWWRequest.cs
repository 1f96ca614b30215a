using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Incomplete WWW request class.
/// Still needs a way to CreateWWW and convert a WWW to type T.
/// </summary>
public abstract class WWWRequest<T> : Request<T> {
	
	private WWW request;

	#region Abstract

	//Implementation needed for a specific derived class
	protected abstract WWW CreateRequest();
	protected abstract T ParseResponse(string message);

	#endregion

	#region Implementation

	protected sealed override IEnumerator DoHandle() {	
		response = string.Empty;
		request = CreateRequest();

		//Wait for request.
		yield return request;
		
		if (string.IsNullOrEmpty(request.error)) {
			response = request.text;
			Log(response);
		}
		else {
			Log(request.error);
		}

		result = ParseResponse(response);
	}

	private void Log(string text) {
		Debug.Log(string.Format("[WWW] {0}:\n{1}", request.url, text));
	}

	#endregion

	public string response { get; protected set; }
}
