/*
 * Array and index helpers.
 */
public static class Arrays
{
	/// <summary>
	/// A random element of the array; callers cast it to the element type.
	/// </summary>
	public static object PickRandom(System.Array array)
	{
		return array.GetValue(UnityEngine.Random.Range(0, array.Length));
	}

	/// <summary>
	/// Wraps the index into 0..count-1, also from below zero.
	/// </summary>
	public static int Cycle(int index, int count)
	{
		return (index % count + count) % count;
	}
}
