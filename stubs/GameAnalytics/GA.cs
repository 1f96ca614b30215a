// Stand-in for the GameAnalytics plug-in: design events are written to the log instead of being sent.
using UnityEngine;

public static class GA
{
	public static class API
	{
		public static class Design
		{
			public static void NewEvent(string eventName)
			{
				Debug.Log("GA design event: " + eventName);
			}
		}
	}
}
