/*
 * Reloads one player's data from the server by id and rebuilds the Session from it, in the same
 * pattern as NewSessionLoader.
 */
using System;
using System.Collections;
using System.Diagnostics.CodeAnalysis;

using UnityEngine;



public class RefreshSessionLoader : ISessionLoader {
	private readonly int id;

	public event Action<Session> onSessionLoaded = a => { };


	public RefreshSessionLoader(int id) {
		this.id = id;
		Coroutines.Run(GetSession());
	}

	public SessionLoaderStatus status {
		get;
		private set;
	}

	public Session session {
		get;
		private set;
	}

	private IEnumerator GetSession() {
		// The endpoint takes a list of ids; one id is sent, and only the first entry of the
		// returned array is used.
		var postData = new Hashtable { { "players", new ArrayList { id } } };
		var download = Web.Call(string.Format("{0}index.php?module=players&method=get", Web.ROOT), postData);
		yield return download;
		var data = Web.ParseRequest(download) as ArrayList;
		if(data == null) {
			Debug.LogError("[SESSIONLOADER] Error loading session: " + Web.lastParsedText);
			status = SessionLoaderStatus.Error;
			yield break;
		}
		try {
			// An empty result array throws here and is caught below, leaving status as Error.
			var userData = (Hashtable)data[0];
			session = Session.CreateUserSession(userData);
			status = SessionLoaderStatus.Done;
			onSessionLoaded(session);
			Debug.Log("[SESSIONLOADER] Session loaded.");
		} catch(Exception e) {
			Debug.LogError("[SESSIONLOADER] Error parsing session: " + e);
			status = SessionLoaderStatus.Error;
		}
	}

}
