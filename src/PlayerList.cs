/*
 * The players of the room, a page at a time, in the order of the comparison given (by default by
 * win points), as they are when a page is read. The constructor and Refresh ask the server for the
 * records of the players it knows; guests and players not yet loaded show what their Photon
 * properties carry.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerList
{
	public enum Status
	{
		Loading,
		Ready,
		Error
	}

	private readonly int pageSize;
	private readonly Comparison<PhotonPlayer> comparison;
	/// <summary>
	/// Server records keyed by person id, swapped whole for each successful load; a failed load
	/// keeps the previous ones.
	/// </summary>
	private Dictionary<int, Hashtable> records = new Dictionary<int, Hashtable>();
	/// <summary>
	/// Each Load gets the number of its Refresh, so a response that arrives after a newer Refresh
	/// is dropped.
	/// </summary>
	private int refreshes;

	public PlayerList(int pageSize, Comparison<PhotonPlayer> comparison = null)
	{
		this.pageSize = pageSize;
		this.comparison = comparison;
		currentPageNumber = 1;
		Refresh();
	}

	public Status status { get; private set; }

	public int currentPageNumber { get; private set; }

	public int totalPages
	{
		// Ceiling division with a floor of one page: 7 players at 3 a page give (7+2)/3 = 3, and 0
		// players give 1.
		get { return Mathf.Max(1, (PhotonNetwork.playerList.Length + pageSize - 1) / pageSize); }
	}

	public bool hasNextPage
	{
		// Paging is blocked while loading or after an error.
		get { return status == Status.Ready && currentPageNumber < totalPages; }
	}

	public bool hasPrevPage
	{
		get { return status == Status.Ready && currentPageNumber > 1; }
	}

	public PlayerListPage currentPage
	{
		get
		{
			List<PlayerListEntry> entries = Entries();
			// Pulls the page number back when players have left, e.g. page 3 becomes 2 once only 2
			// pages remain.
			currentPageNumber = Mathf.Min(currentPageNumber, totalPages);
			// The last page may be short: 7 entries at 3 a page on page 3 give first 6 and count
			// 1.
			int first = Mathf.Min((currentPageNumber - 1) * pageSize, entries.Count);
			return new PlayerListPage(entries.GetRange(first, Mathf.Min(pageSize, entries.Count - first)));
		}
	}

	public void NextPage()
	{
		if (hasNextPage) currentPageNumber++;
	}

	public void PrevPage()
	{
		if (hasPrevPage) currentPageNumber--;
	}

	public void ResetPage()
	{
		currentPageNumber = 1;
	}

	public void Refresh()
	{
		status = Status.Loading;
		Coroutines.Run(Load(++refreshes));
	}

	private static int PersonId(PhotonPlayer player)
	{
		object id = player.customProperties["id"];
		// Players without an id property get -1 and are never sent to the server.
		return id == null ? -1 : Convert.ToInt32(id);
	}

	private IEnumerator Load(int refresh)
	{
		var ids = new ArrayList();
		foreach (PhotonPlayer p in PhotonNetwork.playerList)
			if (PersonId(p) >= 0) ids.Add(PersonId(p));
		var loaded = new Dictionary<int, Hashtable>();
		// With no ids, no request is made and records become empty.
		if (ids.Count > 0)
		{
			var download = Web.Call(string.Format("{0}index.php?module=players&method=get", Web.ROOT), new Hashtable { { "players", ids } });
			yield return download;
			var data = Web.ParseRequest(download) as ArrayList;
			// Checked before the error test, so a stale failed response cannot set Error either.
			if (refresh != refreshes)
				yield break;
			if (data == null)
			{
				Debug.LogError("[PLAYERLIST] Error loading the players: " + Web.lastParsedText);
				status = Status.Error;
				yield break;
			}
			foreach (Hashtable record in data)
				loaded[(int)(double)record["id"]] = record;
		}
		records = loaded;
		status = Status.Ready;
	}

	private List<PlayerListEntry> Entries()
	{
		PhotonPlayer[] players = PhotonNetwork.playerList;
		var points = new Dictionary<int, int>();
		var people = new Dictionary<int, Person>();
		foreach (PhotonPlayer p in players)
		{
			Hashtable record;
			// Players with no record use their Photon name and picture, and winPoints or 0.
			if (records.TryGetValue(PersonId(p), out record))
			{
				people[p.ID] = Person.Create(record);
				points[p.ID] = (int)(double)record["win_points"];
			}
			else
			{
				people[p.ID] = new Person(PersonId(p), p.name, p.customProperties["picture"] as string);
				points[p.ID] = p.customProperties["winPoints"] == null ? 0 : Convert.ToInt32(p.customProperties["winPoints"]);
			}
		}
		var sorted = new List<PhotonPlayer>(players);
		if (comparison != null)
			sorted.Sort(comparison);
		else
			sorted.Sort((x, y) => points[x.ID] != points[y.ID] ? points[y.ID].CompareTo(points[x.ID]) : x.ID.CompareTo(y.ID));
		int most = 0;
		// Each rank is points over the highest: 5 of 8 gives 0.625; if nobody has points, all
		// ranks are 0, which avoids dividing by zero.
		foreach (int p in points.Values) most = Mathf.Max(most, p);
		var entries = new List<PlayerListEntry>();
		for (int i = 0; i < sorted.Count; i++)
		{
			int id = sorted[i].ID;
			entries.Add(new PlayerListEntry(i + 1, people[id], points[id], most > 0 ? (float)points[id] / most : 0f, id));
		}
		return entries;
	}
}
