/*
 * Scatters the object to a random point within 100 units of the world origin, with a random
 * rotation, when it wakes.
 */
using UnityEngine;

public class Asteroid : MonoBehaviour
{
    static float maxRange = 100f;

    void Awake()
    {
        transform.position = Random.insideUnitSphere*maxRange;
        transform.rotation = Random.rotation;
    }
}
