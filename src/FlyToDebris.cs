/*
 * A mission screen step that adds nothing to its base class.
 */
using UnityEngine;

public class FlyToDebris : BaseMissionInterfaceScreen
{
}
