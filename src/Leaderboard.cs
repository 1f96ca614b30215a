/*
 * The players ranked by win points, fetched from the server a page at a time. The constructor
 * loads the first page; while a page loads, status is Loading and neither page can be asked for.
 */
using System;
using System.Collections;

using UnityEngine;

public class Leaderboard {

	public enum Status {
		Loading,
		Ready,
		Error
	}

	/// <summary>
	/// Sent to the server as page_size and used to work out totalPages.
	/// </summary>
	private readonly int pageSize;

	public Leaderboard(int pageSize) {
		this.pageSize = pageSize;
		LoadPage(1);
	}

	public Status status {
		get;
		private set;
	}

	public LeaderboardPage currentPage {
		get;
		private set;
	}

	public int currentPageNumber {
		get;
		private set;
	}

	public int totalPages {
		get;
		private set;
	}

	public bool hasNextPage {
		get { return status == Status.Ready && currentPageNumber < totalPages; }
	}

	public bool hasPrevPage {
		get { return status == Status.Ready && currentPageNumber > 1; }
	}

	public void NextPage() {
		if(hasNextPage) LoadPage(currentPageNumber + 1);
	}

	public void PrevPage() {
		if(hasPrevPage) LoadPage(currentPageNumber - 1);
	}

	private void LoadPage(int number) {
		// Loading turns hasNextPage and hasPrevPage false, so no second load can start until this
		// one ends.
		status = Status.Loading;
		Coroutines.Run(Download(number));
	}

	private IEnumerator Download(int number) {
		var postData = new Hashtable { {"page", number}, {"page_size", pageSize} };
		var download = Web.Call(string.Format("{0}index.php?module=leaderboard&method=get", Web.ROOT), postData);
		yield return download;
		var data = Web.ParseRequest(download) as Hashtable;
		// On failure the previous page and page number are kept, and Error also blocks paging.
		if(data == null) {
			Debug.LogError("[LEADERBOARD] Error loading the leaderboard: " + Web.lastParsedText);
			status = Status.Error;
			yield break;
		}
		try {
			// The casts require "total" to be a boxed double and "entries" to be an ArrayList; any
			// other shape throws and is caught below. currentPage is assigned only after its
			// constructor finishes.
			var total = (int)(double)data["total"];
			currentPage = new LeaderboardPage((ArrayList)data["entries"]);
			currentPageNumber = number;
			// This is a ceiling division with a floor of 1: total 25 with pageSize 10 gives
			// (25+9)/10 = 3, and total 0 gives 1.
			totalPages = Mathf.Max(1, (total + pageSize - 1) / pageSize);
			status = Status.Ready;
		} catch(Exception e) {
			Debug.LogError("[LEADERBOARD] Error parsing the leaderboard: " + e);
			status = Status.Error;
		}
	}
}
