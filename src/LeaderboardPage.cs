/*
 * Builds one LeaderboardEntry from each Hashtable in the page's entries array, in order, and
 * exposes them by count and index.
 */
using System.Collections;
using System.Collections.Generic;

public class LeaderboardPage {
	private readonly List<LeaderboardEntry> entries = new List<LeaderboardEntry>();

	public LeaderboardPage(ArrayList data) {
		foreach(Hashtable entry in data) entries.Add(new LeaderboardEntry(entry));
	}

	public int count {
		get { return entries.Count; }
	}

	public LeaderboardEntry this[int index] {
		get { return entries[index]; }
	}
}
