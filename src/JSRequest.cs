using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// JavaScript request that sends information back using SendMessage(go, functionname, data);
/// Use this as a template for request specific classes.
/// </summary>
/// <typeparam name="T">Type to expect back from js response.</typeparam>
public abstract class JSRequest<T> : Request<T> {
	
	public const string CALLBACK_FUNCTION_NAME = "cb";

	private const string CODE_TEMPLATE = "(function() {{ var go = '{0}'; var fn = '{1}'; var {2} = function(msg) {{ GetUnity().SendMessage(go, fn, msg); }}; {3} }})();";
	private const string GAMEOBJECT_NAME_FORMAT = "JSRequest_{0}";

	private static Transform _groupingTransform;
	public static Transform groupingTransform {
		get {
			if (_groupingTransform == null) {
				var go = new GameObject("JavaScript Requests");
				_groupingTransform = go.transform;
				GameObject.DontDestroyOnLoad(go);
			}
			return _groupingTransform;
		}
	}
	
	private GameObject gameObject;
	private JSReceiver receiver;
	private bool waiting; //true until response is received

	private int _id = -1; //unique id, readonly
	private static int lastId = -1;
	public int id { get { 
			if (_id < 0) 
				_id = ++lastId;
			return _id;
		} 
	}

	public string response { get; private set; }

	#region Abstract

	//Returns a script to be embedded in the template. The script must call the callback function or
	//the request will hang!
	protected abstract string CreateRequest();
	
	//Takes a string returned from the callback and returns an object.
	protected abstract T ParseResponse(string message);

	#endregion

	#region Implementation

	protected sealed override IEnumerator DoHandle() {
		onCancelled += OnCancel;

		//create replies game object
		gameObject = new GameObject(string.Format(GAMEOBJECT_NAME_FORMAT, id));
		gameObject.transform.parent = groupingTransform;
		receiver = gameObject.AddComponent<JSReceiver>();
		receiver.onResponse += OnResponse;
		GameObject.DontDestroyOnLoad(gameObject);

		//create response script
		waiting = true;
		string script = CreateRequest();
		string js = string.Format(CODE_TEMPLATE, gameObject.name, JSReceiver.RESPONSE_FUNCTION_NAME, CALLBACK_FUNCTION_NAME, script);

		//evaluate response
		Application.ExternalEval(js);

		if (Application.isEditor) {
			response = GetEditorResponse();
		}
		else {
			//wait while waiting
			while (waiting) {
				yield return null;
			}
		}

		result = ParseResponse(response);

		//clean up
		CleanUp();

	}

	private void CleanUp() {
		onCancelled -= OnCancel;
		Hierarchy.SafeDestroy(gameObject);
	}

	private void OnCancel(Request<T> req) {
		CleanUp();
	}

	private void OnResponse(string message) {
		response = message;
		waiting = false;
	}


	/// <summary>
	/// Returns the data object of a response string.
	/// </summary>
	private static object GetResponseData(string responseString) {
		Hashtable responseHashtable = (Hashtable)JSON.JsonDecode(responseString);
		var responseObject = ResponseObject.Create(responseHashtable);

		return responseObject.data;
	}

	protected virtual string GetEditorResponse() { return string.Empty; }
	#endregion
}
