/*
 * Wraps the entries of one page by reference; count and the indexer read that list.
 */
using System.Collections.Generic;

public class PlayerListPage
{
	private readonly List<PlayerListEntry> entries;

	public PlayerListPage(List<PlayerListEntry> entries)
	{
		this.entries = entries;
	}

	public int count
	{
		get { return entries.Count; }
	}

	public PlayerListEntry this[int index]
	{
		get { return entries[index]; }
	}
}
