/*
 * Turns on every child collider and renderer while something is inside this object's trigger, and
 * turns them off again when it leaves.
 */
using UnityEngine;

public class Phase9DebrisColliderEnabler : MonoBehaviour
{
    [SerializeField]
    private Collider ownTrigger;

    private ColliderEvents triggerEvents;

    public void Initialize()
    {
    }

    void EnableAll()
    {
        SetColliders( true );
    }

    void DisableAll()
    {
        // SetColliders(false) reaches every child collider, including ownTrigger when it sits
        // under this object.
        SetColliders( false );

        // keep own trigger on, so we can activate
        ownTrigger.enabled = true;
    }

    protected void OnTriggerEnter( Collider otherCollider )
    {
        EnableAll();
    }

    protected void OnTriggerExit( Collider otherCollider )
    {
        DisableAll();
    }

    void SetColliders( bool to )
    {
        foreach( Collider c in GetComponentsInChildren<Collider>() )
        {
            c.enabled = to;
        }

        foreach( Renderer c in GetComponentsInChildren<Renderer>() )
        {
            c.enabled = to;
        }
    }
}
