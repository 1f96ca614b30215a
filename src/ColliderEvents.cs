/*
 * Unity calls the protected message methods below when this object's colliders or character
 * controller touch something, and each method passes the contact unchanged to the matching event,
 * whose handlers run in the order they were added.
 */
using UnityEngine;
using System;

// A class that helps with collider events
// Can be used to make trigger collision volumes in an inspector.
// Could be attached in prefabs to make collider related events easier to do.
public class ColliderEvents : MonoBehaviour
{
    // These can be set anywhere like:
    // GetComponent<ColliderEvents>().onTriggerEnter += TriggerCallbackFunction;
    // And then your callback functions can look like: void TriggerCallbackFunction(Collider col)
    // Each starts with an empty handler so it can always be invoked without a null check.
    public event Action<Collider> onTriggerEnter = c => { };
    public event Action<Collider> onTriggerStay  = c => { };
    /// <summary>
    /// Outside code can only add or remove handlers and has no reference to the initial empty
    /// lambda, so these events never become null.
    /// </summary>
    public event Action<Collider> onTriggerExit  = c => { };
    public event Action<Collision> onCollisionEnter = c => { };
    public event Action<Collision> onCollisionStay  = c => { };
    public event Action<Collision> onCollisionExit  = c => { };
    public event Action<ControllerColliderHit> onControllerColliderHit = c => { };


    // Inheritable functions, protected to avoid being attached in an editor.
    protected void OnTriggerEnter(Collider c)
    {
        onTriggerEnter(c);
    }

    protected void OnTriggerExit(Collider c)
    {
        onTriggerExit(c);
    }

    protected void OnTriggerStay(Collider c)
    {
        // Unity repeats this message every physics step while the overlap lasts, so handlers here
        // should stay cheap.
        onTriggerStay(c);
    }


    protected void OnCollisionEnter(Collision c)
    {
        onCollisionEnter(c);
    }

    protected void OnCollisionExit(Collision c)
    {
        onCollisionExit(c);
    }

    protected void OnCollisionStay(Collision c)
    {
        onCollisionStay(c);
    }


    protected void OnControllerColliderHit(ControllerColliderHit c)
    {
        // Unity sends this only when a CharacterController on this object moves into a collider.
        onControllerColliderHit(c);
    }

}
