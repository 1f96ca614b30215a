/*
 * A* search over IAStarNodes: the cheapest chain of accessible neighbours from start to goal, both
 * included, or null when the goal cannot be reached.
 */
using System.Collections.Generic;

public static class AStar
{
	/// <summary>
	/// The open list is scanned for the lowest estimate, with ties keeping the earlier entry; the
	/// goal is tested when it is picked, not when it is found.
	/// </summary>
	public static List<IAStarNode> GetPath(IAStarNode start, IAStarNode goal, IAStarTraveller traveller)
	{
		var open = new List<IAStarNode> { start };
		var closed = new HashSet<IAStarNode>();
		var cameFrom = new Dictionary<IAStarNode, IAStarNode>();
		var cost = new Dictionary<IAStarNode, float> { { start, 0 } };
		var estimate = new Dictionary<IAStarNode, float> { { start, start.EstimatedDistanceTo(goal) } };

		while (open.Count > 0)
		{
			IAStarNode current = open[0];
			foreach (IAStarNode n in open)
			{
				if (estimate[n] < estimate[current])
					current = n;
			}
			if (current == goal)
				return Reconstruct(cameFrom, current);

			open.Remove(current);
			closed.Add(current);
			IAStarNode from;
			// The predecessor of current (none for start) goes to DistanceTo, so a step's cost can
			// depend on the way the node was entered.
			cameFrom.TryGetValue(current, out from);

			foreach (IAStarNode next in current.neighbours)
			{
				if (closed.Contains(next) || !next.IsAccessibleFor(traveller))
					continue;
				float c = cost[current] + current.DistanceTo(next, from, traveller);
				float known;
				// Only a strictly cheaper cost replaces a known one; closed nodes are never
				// reopened.
				if (cost.TryGetValue(next, out known) && c >= known)
					continue;
				cameFrom[next] = current;
				cost[next] = c;
				estimate[next] = c + next.EstimatedDistanceTo(goal);
				if (!open.Contains(next))
					open.Add(next);
			}
		}
		return null;
	}

	/// <summary>
	/// Walks back until start, which has no entry, so the list runs from start to goal; when start
	/// is goal it holds only start.
	/// </summary>
	static List<IAStarNode> Reconstruct(Dictionary<IAStarNode, IAStarNode> cameFrom, IAStarNode node)
	{
		var path = new List<IAStarNode> { node };
		while (cameFrom.TryGetValue(node, out node))
			path.Insert(0, node);
		return path;
	}
}
