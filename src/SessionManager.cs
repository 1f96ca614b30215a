/*
 * Holds the single current session and the shared profanity filter. The sign-in and guest paths
 * both set the session and raise onSessionObtained. A refresh reloads from the server only after
 * MarkSessionDirty, and a successful save marks the session dirty so the next refresh picks up the
 * saved data.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using Random = UnityEngine.Random;

public static class SessionManager {

	/// <summary>
	/// Empty default handlers let the events be invoked without a null check.
	/// </summary>
	public static event Action<Session> onSessionObtained = a => { };
	public static event Action<Session> onSessionRefreshed = a => { };


	public static Session session {
		get;
		private set;
	}

	public static bool hasSession {
		get { return session != null; }
	}

	public static ProfanityFilter profanityFilter {
		get;
		private set;
	}



	static SessionManager() {
		// Creates the filter on the first session and again after a failed download; otherwise the
		// existing filter is reused.
		onSessionObtained += session => {
			if(profanityFilter == null || profanityFilter.hasError) profanityFilter = new ProfanityFilter();
		};
	}

	public static ISessionLoader GetSession(SocialUser user, SocialPlatform platform) {
		var loader = new NewSessionLoader(user, platform);
		loader.onSessionLoaded += s => {
			SessionManager.session = s;
			onSessionObtained(s);
		};
		return loader;
	}

	public static void GetGuestSession() {
		var name = Guest.GenerateName();
		session = Session.CreateGuestSession(name);
		onSessionObtained(session);
	}

	public static ISessionLoader RefreshSession() {
		if(session == null) {
			Debug.LogError("[SESSIONMANAGER] No session to refresh");
			return null;
		}
		// Returns null both when there is no session and when nothing has changed, so callers must
		// check for null.
		if(!session.dirty) return null;
		var refreshLoader = new RefreshSessionLoader(session.person.id);
		refreshLoader.onSessionLoaded += s => {
			SessionManager.session = s;
			onSessionRefreshed(s);
		};
		return refreshLoader;
	}

	public static void MarkSessionDirty() {
		if(session == null) {
			Debug.LogError("[SESSIONMANAGER] No session to mark dirty");
			return;
		}
		session.MarkDirty();
	}

	public static ISessionSaver SaveSession(SessionSaveData data) {
		if(session == null) {
			Debug.LogError("[SESSIONMANAGER] No session to save");
			return null;
		}
		if(session.isGuest) {
			Debug.LogError("[SESSIONMANAGER] Cant save guest sessions");
			return null;
		}
		var saveLoader = new SessionSaver(session.person.id, data);
		saveLoader.onSessionSaved += () => MarkSessionDirty();
		return saveLoader;
	}

	/// <summary>
	/// Unlike SaveSession, this does not check for a session or a guest and does not mark anything
	/// dirty.
	/// </summary>
	public static ISessionSaver BatchSaveSessions(IDictionary<int, SessionSaveData> saveData) {
		return new SessionSaver(saveData);
	}

	public static void DestroySession() {
		// Only clears the session; the profanity filter is kept for the next sign-in.
		session = null;
	}
}
