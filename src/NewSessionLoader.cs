/*
 * Signs a social-network user in on the game server and builds a Session from the returned table.
 * Work starts in the constructor, and status and session are set before onSessionLoaded fires.
 */
using System;
using System.Collections;

using UnityEngine;



public class NewSessionLoader : ISessionLoader {
	private readonly SocialUser user;
	private readonly SocialPlatform platform;

	public event Action<Session> onSessionLoaded = a => { };


	public NewSessionLoader(SocialUser user, SocialPlatform platform) {
		this.user = user;
		this.platform = platform;
		// onSessionLoaded fires only after the coroutine yields on the download, so SessionManager
		// can subscribe after construction.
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
		var postData = new Hashtable {
			{"social_id", user.id},
			{"social_platform", platform.ToString().ToLower()},
			{"name", user.name},
			{"picture", user.pictureUrl}
		};
		var download = Web.Call(string.Format("{0}index.php?module=user&method=load", Web.ROOT), postData);
		yield return download;
		var data = Web.ParseRequest(download) as Hashtable;
		if(data == null) {
			Debug.LogError("[SESSIONLOADER] Error loading session: " + Web.lastParsedText);
			status = SessionLoaderStatus.Error;
			yield break;
		}
		// A malformed table that makes CreateUserSession throw ends in Error instead of an
		// unhandled exception, and onSessionLoaded is not raised.
		try {
			session = Session.CreateUserSession(data);
			status = SessionLoaderStatus.Done;
			onSessionLoaded(session);
			Debug.Log("[SESSIONLOADER] Session loaded.");
		} catch(Exception e) {
			Debug.LogError("[SESSIONLOADER] Error parsing session: " + e);
			status = SessionLoaderStatus.Error;
		}
	}

}
