/*
 * The fixed points a rope's line runs through where it meets a belt, in order from the belt outward.
 */
using UnityEngine;

public class RopeConnector : MonoBehaviour
{
	public Transform[] points;
}
