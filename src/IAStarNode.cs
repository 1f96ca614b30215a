/*
 * A node of a graph that AStar searches: its neighbours, the cost of a step to one of them (given
 * the node the search came from), an estimate to the goal and whether a traveller may enter it.
 */
using System.Collections.Generic;

public interface IAStarNode
{
	List<IAStarNode> neighbours { get; }
	float DistanceTo(IAStarNode to, IAStarNode from, IAStarTraveller traveller);
	float EstimatedDistanceTo(IAStarNode goal);
	bool IsAccessibleFor(IAStarTraveller traveller);
}
