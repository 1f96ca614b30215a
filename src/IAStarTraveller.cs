/*
 * Whoever travels an AStar path: the bit mask of travel layers that a node's block layers test.
 */
public interface IAStarTraveller
{
	int travelLayers { get; set; }
}
