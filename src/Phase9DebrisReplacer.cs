/*
 * Replaces each original child of this object with a randomly chosen debris prefab at the same
 * position and rotation, then calls Initialize on any Phase9DebrisColliderEnabler found among its
 * children.
 */
using System.Collections.Generic;
using UnityEngine;

public class Phase9DebrisReplacer : MonoBehaviour
{
    [SerializeField]
    private GameObject[] debrisParts;

    private Transform _trans;
    private Transform trans
    {
        get
        {
            if( _trans == null )
            {
                _trans = transform;
            }
            return _trans;
        }
    }

    void Awake()
    {
        // Children are copied first because the loop below parents new objects under this
        // transform, which would otherwise join the enumeration.
        var previousChildren = new List<Transform>();

        foreach( Transform child in transform )
        {
            previousChildren.Add( child );
        }

        foreach( Transform previousChild in previousChildren )
        {
            GameObject g =
                Instantiate(
                    (GameObject)Arrays.PickRandom( debrisParts ),
                    previousChild.transform.position,
                    previousChild.transform.rotation 
                ) as GameObject;

            // Destroy is deferred to the end of the frame, so the old child still exists this
            // frame, but it is not in the list being walked.
            Destroy( previousChild.gameObject );
            g.transform.parent = trans;
        }

        Phase9DebrisColliderEnabler enabler =
            GetComponentInChildren<Phase9DebrisColliderEnabler>();

        if( enabler != null )
        {
            enabler.Initialize();
        }
    }
}
