/*
 * Wraps a decoded JSON reply as a code, message and data triple, which Create reads from the
 * hashtable keys of the same names.
 */
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

/// <summary>
/// Object returned from request script.
/// </summary>
public class ResponseObject {

	public enum ResponseCode {
    	SUCCESS = 1,
		INVALID_PARAMETERS = -1,
		NOT_LOGGED_IN = -2,
		UNAUTHORIZED = -3
	}
	
	public ResponseCode code {get; private set;}
	public string message {get; private set;}
	public object data {get; private set;}
	
	public ResponseObject(ResponseCode code, string message, object data) {
		this.code = code;
		this.message = message;
		this.data = data;
	}

	public static ResponseObject Create(Hashtable obj) {
		var code = int.Parse(obj["code"].ToString());
		// Enum.ToObject accepts any integer, so an unlisted code such as 0 becomes an unnamed
		// ResponseCode instead of failing.
		var rCode = (ResponseCode)System.Enum.ToObject(typeof(ResponseCode), code);
		var message = obj["message"].ToString();
		var data = obj["data"];

		return new ResponseObject(rCode, message, data);
	}
}
