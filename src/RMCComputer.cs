/*
 * The root-motion component an AnimationEventsDistributor can be pointed at in the inspector; the
 * distributor only holds the reference.
 */
using UnityEngine;

public class RMCComputer : MonoBehaviour
{
}
