/*
 * Builds "Guest" plus a random number from 1000 to 9999.
 */
using Random = UnityEngine.Random;

public static class Guest {

	public static string GenerateName() {
		return "Guest" + Random.Range(1000, 10000);
	}
}
