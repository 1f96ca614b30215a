/*
 * Abstract MonoBehaviour with no members; subclasses supply all behaviour.
 */
using UnityEngine;

public abstract class InterfaceScreenNew : MonoBehaviour
{

}
