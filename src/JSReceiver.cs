/*
 * Receives JavaScript replies as a Unity message and passes each string to the onResponse
 * subscribers, or logs a warning when there are none.
 */
using System;
using UnityEngine;

public class JSReceiver : MonoBehaviour {

	public const string RESPONSE_FUNCTION_NAME = "OnJSResponse";

	public event Action<string> onResponse;

	//Function callback. DO NOT RENAME.
	public void OnJSResponse(string message) {
		if (onResponse == null) Debug.LogWarning(string.Format("{0} received feedback, but has no callback attached.", gameObject.name), this);
		else onResponse(message);
	}
}
