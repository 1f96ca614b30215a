/*
 * Sends game results to the server, for one player or for a batch keyed by player id, and raises
 * onSessionSaved once the server has taken them. Work starts in the constructor, as in the loaders.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class SessionSaver : ISessionSaver {

	public event Action onSessionSaved = () => { };


	public SessionSaver(int personId, SessionSaveData data) : this(new Dictionary<int, SessionSaveData> { { personId, data } }) {
	}

	public SessionSaver(IDictionary<int, SessionSaveData> saveData) {
		Coroutines.Run(Save(saveData));
	}

	public SessionLoaderStatus status {
		get;
		private set;
	}

	private IEnumerator Save(IDictionary<int, SessionSaveData> saveData) {
		var players = new ArrayList();
		foreach(var pair in saveData) {
			players.Add(new Hashtable {
				{"id", pair.Key},
				{"score", pair.Value.score},
				{"total_players", pair.Value.totalPlayers},
				{"rank", pair.Value.rank}
			});
		}
		var download = Web.Call(string.Format("{0}index.php?module=players&method=save", Web.ROOT), new Hashtable { { "players", players } });
		yield return download;
		if(Web.ParseRequest(download) as string != Web.RESPONSE_SUCCESS) {
			Debug.LogError("[SESSIONSAVER] Error saving session: " + Web.lastParsedText);
			status = SessionLoaderStatus.Error;
			yield break;
		}
		status = SessionLoaderStatus.Done;
		onSessionSaved();
		Debug.Log("[SESSIONSAVER] Session saved.");
	}
}
