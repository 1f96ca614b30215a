/*
 * Builds, on the owning client only, a physics tether between this character's belt handle and a
 * spawned second body, and keeps it drawn and reported. OnEnable adds spring joints to both
 * handles and joins them with a Rope. A RopeGraphics line runs through this character's connector
 * points, the rope nodes and the other body's connector points. It then activates and at once
 * deactivates the tether, so the nodes start laid out in a line but hidden. The tetherEnabled flag
 * gates both the LateUpdate graphics refresh and a coroutine that raises PositionSync with the
 * tethered object's position every 0.1 s.
 */
using UnityEngine;
using System.Collections;
using System;

public class MultiplayerAstronautTether : MonoBehaviour
{

    /// <summary>
    /// Seconds between PositionSync raises in SlowTetherPositionUpdate.
    /// </summary>
    private const float TETHER_UPDATE_SPEED = 0.1f;

    /// <summary>
    /// Starts with an empty handler, so the coroutine can invoke it with no subscribers and no null
    /// check.
    /// </summary>
    public event Action<Vector3> PositionSync = (Vector3 a) => { };
    public GameObject tetheredObjectPrefab;
    public Color startColor;
    public Color endColor;
    public Material cableMaterial;

    private bool tetherEnabled = false;

    private GameObject tetheredObject;
    /// <summary>
    /// Joint on this character's handle; the two a2 joints live on the spawned tetheredObject.
    /// </summary>
    private SpringJoint a1HandleJoint;
    private SpringJoint a2BodyJoint;
    private SpringJoint a2HandleJoint;

    private Rope rope;
    private RopeGraphics ropeGraphics;

    private RopeConnector ropeConnector1;
    private RopeConnector ropeConnector2;

    private void Awake()
    {
        // Runs for the object's lifetime; OnDestroy stops it with StopAllCoroutines.
        StartCoroutine("SlowTetherPositionUpdate");
    }

    private void OnEnable()
    {
        // On other clients nothing is built and tetherEnabled stays false, so LateUpdate and the
        // coroutine do nothing.
        if (PhotonView.Get(this).isMine)
        {
            PrepareMainCharacter();
            PrepareSecondCharacter();

            MakeRope();

            // Activating first lays the nodes out in a straight line six units behind before
            // everything is hidden.
            ActivateTether(transform.position + Vector3.back * 6f);

            // Deactivate the tether initially
            DeactivateTether();
        }
    }

    void OnDestroy()
    {
        // These null checks matter on non-owning clients, where none of these objects were
        // created.
        if (ropeGraphics != null)
        {
            ropeGraphics.Remove();
        }

        if (rope != null)
        {
            rope.Remove();
        }

        if (tetheredObject != null)
        {
            Destroy(tetheredObject);
        }

        StopAllCoroutines();
    }

    void PrepareMainCharacter()
    {
        Transform handle = transform.FindChild("Belt_Handle");
        a1HandleJoint = handle.gameObject.AddComponent<SpringJoint>();
        a1HandleJoint.spring = 10f;
        a1HandleJoint.damper = 0.2f;
        // A maxDistance of 0 lets the spring keep pulling the handle toward its connected body,
        // which MakeRope sets to the first rope node.
        a1HandleJoint.maxDistance = 0f;
    }

    void PrepareSecondCharacter()
    {
        tetheredObject = Instantiate(
            tetheredObjectPrefab,
            transform.position + Vector3.back * 5f,
            Quaternion.identity) as GameObject;

        // The handle (attached with rope)
        Transform handle = tetheredObject.transform.FindChild("Belt_Handle");
        a2HandleJoint = handle.gameObject.AddComponent<SpringJoint>();
        a2HandleJoint.damper = 0.2f;
        a2HandleJoint.maxDistance = 0f;
        a2HandleJoint.spring = 30f;
        // Non-kinematic so the rope's pull can actually move the second handle.
        a2HandleJoint.rigidbody.isKinematic = false;
        a2HandleJoint.rigidbody.angularDrag = 6f;

        // The body (as a child of the handle)
        a2BodyJoint = tetheredObject.AddComponent<SpringJoint>();
        a2BodyJoint.spring = 30f;
        a2BodyJoint.damper = 1f;
        a2BodyJoint.maxDistance = 0f;
        // The body hangs from its own handle by a spring, so it trails the rope end rather than
        // being rigidly fixed.
        a2BodyJoint.connectedBody = a2HandleJoint.rigidbody;

        // The spring joint needs to have a non-null rigidbody on the same object
        a2BodyJoint.rigidbody.useGravity = false;
        a2BodyJoint.rigidbody.angularDrag = 6f;
    }

    private void MakeRope()
    {
        // Attach a rope between the two joints
        rope = new Rope(a1HandleJoint, a2HandleJoint, 5);
        rope.UseGravity = false;
        rope.Broken += HandleBroken;
        rope.Drag = 0.05f;
        rope.AngularDrag = 0.05f;
        rope.Mass = 0.05f;

        // Render the rope
        ropeGraphics = new RopeGraphics(rope.Nodes);
        ropeGraphics.Width = 0.05f;
        ropeGraphics.NumberSamples = 4; // 4 line renders between the nodes
        ropeGraphics.SetMaterial(cableMaterial);
        ropeGraphics.startColor = startColor;
        ropeGraphics.endColor = endColor;

        // Make sure the spring joints hold properly
        a1HandleJoint.connectedBody = rope.Nodes[0].rigidbody;
        a2HandleJoint.connectedBody = rope.Nodes[rope.Nodes.Count - 1].rigidbody;

        // Have the rope use the connectors for rendering
        ropeConnector1 = GetComponentInChildren<RopeConnector>();
        ropeConnector2 = tetheredObject.transform.GetComponentInChildren<RopeConnector>();

        // Draw order runs from this character's connector points through the rope nodes. It ends
        // with the second connector's points in reverse (2, 1, 0), giving one continuous line.
        // ropeConnector2 needs at least three points.
        var ropeList = new System.Collections.Generic.List<Transform>();
        ropeList.AddRange(ropeConnector1.points);
        ropeList.AddRange(rope.Nodes);
        ropeList.Add(ropeConnector2.points[2]);
        ropeList.Add(ropeConnector2.points[1]);
        ropeList.Add(ropeConnector2.points[0]);
        ropeGraphics.SetNodes(ropeList);
    }

    void HandleBroken(System.Collections.Generic.List<Transform> rope1, System.Collections.Generic.List<Transform> rope2)
    {
    }

    public void ActivateTether(Vector3 position)
    {
        // Put all the nodes in the rope one in front of the other
        int numberOfNodes = rope.Nodes.Count;
        // Dividing by node count plus one spaces the nodes evenly between the ends. For example,
        // with 4 nodes and a target 6 units back, the step is 1.2 and nodes sit at 1.2, 2.4, 3.6
        // and 4.8, while the object is placed at 6.
        Vector3 direction = position - transform.position;
        direction = direction / (numberOfNodes + 1);

        // Set node positions to straight line
        for (int i = 0; i < numberOfNodes; i++)
        {
            rope.Nodes[i].transform.position = transform.position + direction * (i + 1);
            // Zeroed velocity stops leftover motion from flinging the rope once it is
            // repositioned.
            rope.Nodes[i].gameObject.rigidbody.velocity = Vector3.zero;
        }

        // Move target object to the end of the rope
        tetheredObject.transform.position = position;
        tetheredObject.rigidbody.velocity = Vector3.zero;

        tetherEnabled = true;

        // Start to use rope graphics again
        ropeGraphics.Unhide();
        tetheredObject.SetActive(true);
    }

    public void DeactivateTether()
    {
        tetherEnabled = false;

        // Stop using rope graphics
        ropeGraphics.Hide();
        tetheredObject.SetActive(false);

    }

    void LateUpdate()
    {
        // While deactivated the hidden graphics are not refreshed.
        if (!tetherEnabled)
        {
            return;
        }

        if (ropeGraphics != null)
            ropeGraphics.Update();
    }

    IEnumerator SlowTetherPositionUpdate()
    {
        while (gameObject != null)
        {
            if (tetherEnabled)
            {
                PositionSync(tetheredObject.transform.position);
            }
            yield return new WaitForSeconds(TETHER_UPDATE_SPEED);
        }

        yield return null;
    }
}
