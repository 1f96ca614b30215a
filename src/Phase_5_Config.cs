/*
 * Builds and tears down the tethered two-astronaut setup while the component is enabled. OnEnable
 * takes the existing player, spawns the target, and spawns a second astronaut relative to the
 * player. It then joins their handles with a physics rope, drawn as a curve between fixed
 * connector points, and pushes the player for one second. Update redraws the rope, and FixedUpdate
 * runs its collision each physics step. If the rope breaks, each half is drawn on its own and the
 * player is asked to retry or leave. OnDisable destroys what this component spawned, plus the
 * joint it added to the player.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Phase_5_Config : MonoBehaviour
{
	public GameObject player2_prefab;
	public GameObject target_prefab;
	public Material cableMaterial;
	public GameObject waypointPrefab;
	public Transform targetPosition;
	
	public GameObject player1 { get; private set; }
	public GameObject player2 { get; private set; }
	
	public GameObject target { get; private set; }
	
	//tether
	private SpringJoint a1HandleJoint, a2BodyJoint, a2HandleJoint;
	private Rope rope;
	private RopeGraphics ropeGraphics, ropeGraphics2;
	private RopeCollision ropeCollision;
	
	private const float addForceForSecs = 1;
	
	public Color startColor;
	public Color endColor;
	
	public Vector3 startForce;
	
	public Vector3 player2StartOffset;

	public string deathAnimation;

	private RopeConnector ropeConnector1;
	private RopeConnector ropeConnector2;

	/// <summary>
	/// The order matters: the second astronaut is placed relative to player1, and the rope needs
	/// both handle joints to exist.
	/// </summary>
	private void OnEnable()
	{
		MakeMainCharacter();
		SpawnTarget();
		MakeSecondCharacter();
		MakeRope();
		
		SetStartPhysics();
	}
	
	private void OnDisable()
	{
		DestroyPhase5Only();
	}
	
	private void SpawnTarget()
	{
		target = Instantiate(target_prefab) as GameObject;
		target.transform.position = targetPosition.transform.position;
		Transform waypointTr =  ((GameObject)Instantiate(waypointPrefab, target.transform.position, Quaternion.identity)).transform;
		waypointTr.parent = target.transform;
	}
	
	private void MakeMainCharacter()
	{
		// player1 belongs to a sibling CharacterStateManager and is never destroyed here; only the
		// joint added to it is removed later.
		player1 = transform.parent.GetComponentInChildren<CharacterStateManager>().currentCharacter;
		
		//make other handle connect to this object
		Transform belt = player1.transform.FindChild("Belt_Handle");
		a1HandleJoint = belt.gameObject.AddComponent<SpringJoint>();
		a1HandleJoint.spring = 10;
		a1HandleJoint.damper = 0.2f;
		// A maxDistance of 0 makes the spring pull at any separation toward the connected body,
		// which MakeRope sets to the first rope node.
		a1HandleJoint.maxDistance = 0;
	}
	
	private void SetStartPhysics()
	{
		StartCoroutine(AddForceCo());
	}
	
	private IEnumerator AddForceCo()
	{
		var controls1 = player1.GetComponentInChildren<AstronautInputController>();
		
		float time = 0;
		while(time < addForceForSecs)
		{
			if(!controls1) break;
			// startForce is assigned as a velocity in player1's local frame on every frame for
			// addForceForSecs seconds, overriding other velocity changes. The loop stops early if
			// the controller is destroyed.
			controls1.rigidbody.velocity = controls1.transform.TransformDirection(startForce);
			time+= Time.deltaTime;
			yield return null;
		}
	}
	
	private void MakeSecondCharacter()
	{
		player2 = Instantiate(player2_prefab, player1.transform.TransformPoint(player2StartOffset), player1.transform.rotation) as GameObject;

		// The handle is found by tag across the whole scene.
		Transform handleTr = GameObject.FindGameObjectWithTag("p2_handle").transform;
		a2HandleJoint = handleTr.gameObject.AddComponent<SpringJoint>();
		a2HandleJoint.damper = 0.2f;
		a2HandleJoint.maxDistance = 0;
		a2HandleJoint.spring = 30;
		// A joint brings a rigidbody with it if the object lacks one. Making that rigidbody
		// non-kinematic lets the rope move it.
		a2HandleJoint.rigidbody.isKinematic = false;
		a2HandleJoint.rigidbody.angularDrag = 6;
		
		//make player2 handleTr-object all spingy and all that jazz
		a2BodyJoint = player2.AddComponent<SpringJoint>();
		a2BodyJoint.spring = 30;
		a2BodyJoint.damper = 1;
		a2BodyJoint.maxDistance = 0;
		// player2's body is sprung to the handle's rigidbody, so it follows the rope end rather
		// than being joined to the rope directly.
		a2BodyJoint.connectedBody = a2HandleJoint.rigidbody;
		a2BodyJoint.rigidbody.useGravity = false;
		a2BodyJoint.rigidbody.angularDrag = 6;
	}
	
	private void MakeRope()
	{
		rope = new Rope(a1HandleJoint, a2HandleJoint, 5);
		rope.UseGravity = false;
		rope.Broken += HandleBroken;
		rope.Drag = 0.05f;
		rope.AngularDrag = 0.05f;
		rope.Mass = 0.05f;
		
		ropeGraphics = new RopeGraphics(rope.Nodes);
		ropeGraphics.Width = 0.05f;
		ropeGraphics.NumberSamples = 4;
		ropeGraphics.SetMaterial(cableMaterial);
		ropeGraphics.startColor = startColor;
		ropeGraphics.endColor = endColor;

		ropeCollision = new RopeCollision(rope);
		ropeCollision.Layer = 9;
		
		// The belt and handle joints pull toward the first and last rope nodes, which hangs the
		// rope between the two astronauts.
		a1HandleJoint.connectedBody = rope.Nodes[0].rigidbody;
		a2HandleJoint.connectedBody = rope.Nodes[rope.Nodes.Count-1].rigidbody;

		ropeConnector1 = Hierarchy.GetComponentWithTag<RopeConnector>("rope_connector_1");
		ropeConnector2 = Hierarchy.GetComponentWithTag<RopeConnector>("rope_connector_2");

		var connectors = new List<Transform>();

		connectors.AddRange(ropeConnector1.points);

		connectors.AddRange(rope.Nodes);

		// Connector 2's points are appended in reverse index order, so the drawn line ends at
		// points[0]. Connector 2 needs at least three points.
		connectors.Add (ropeConnector2.points[2]);
		connectors.Add (ropeConnector2.points[1]);
		connectors.Add (ropeConnector2.points[0]);

		ropeGraphics.SetNodes(connectors);
	}
	
	private void HandleBroken(List<Transform> rope1, List<Transform> rope2)
	{
		// Either half may be null. rope1 stays joined to connector 1 and reuses the original
		// graphics; rope2 gets a second graphics object that ends at connector 2.
		if(rope1 != null)
		{
			var nodes = new List<Transform>();
			nodes.AddRange(ropeConnector1.points);
			nodes.AddRange(rope1);
			
			ropeGraphics.SetNodes(nodes);

			// The free end of each half gets a small mass of 0.01.
			nodes[nodes.Count -1].rigidbody.mass = 0.01f;
		}
		
		if(rope2 != null)
		{
			ropeGraphics2 = new RopeGraphics(rope2);
			ropeGraphics2.Width = 0.05f;
			ropeGraphics2.NumberSamples = 8;
			ropeGraphics2.SetMaterial(cableMaterial);
			ropeGraphics2.startColor = startColor;
			ropeGraphics2.endColor = endColor;
			
			var nodes = new List<Transform>();
			nodes.AddRange(rope2);
			
			nodes.Add (ropeConnector2.points[2]);
			nodes.Add (ropeConnector2.points[1]);
			nodes.Add (ropeConnector2.points[0]);
			
			ropeGraphics2.SetNodes(nodes);
			
			nodes[0].rigidbody.mass = 0.01f;
		}
		
		StartCoroutine(RetryCo());
	}

	private IEnumerator RetryCo()
	{
		var notifiers = Hierarchy.GetComponentWithTag<Notifiers>("Notifiers");
		
		Notifiers.RetryResult retryResult = new Notifiers.RetryResult();
		
		var input = player1.GetComponentInChildren<AstronautInputController>();
		// Input stays off from here. The player's choice is forwarded to Phase5 as a Retry or Menu
		// event.
		input.enabled = false;
		
		yield return notifiers.RetryQuery(Localization.Translate("tether_broke_message"), out retryResult);

		if(retryResult.retry)
		{
			Hierarchy.GetComponentWithTag<Phase5>("Phase5").SendEvent("Retry");
		}
		else
		{
			Hierarchy.GetComponentWithTag<Phase5>("Phase5").SendEvent("Menu");
		}
	}

	private void DestroyPhase5Only()
	{
		//kill phase5 objects.
		Destroy(player2);
		Destroy(target);

		// The belt joint sits on player1, which outlives this phase, so it is removed to free the
		// player from the rope.
		if(a1HandleJoint)
			Destroy(a1HandleJoint);

		if(ropeGraphics != null && ropeGraphics.line != null && ropeGraphics.line.gameObject  != null) 
			Destroy(ropeGraphics.line.gameObject);

		if(ropeGraphics2 != null && ropeGraphics2.line != null && ropeGraphics2.line.gameObject != null)
			Destroy(ropeGraphics2.line.gameObject);

		foreach(var nodeTr in rope.Nodes)
		{
			if(nodeTr != null)
				Destroy(nodeTr.gameObject);
		}

		// Clearing these stops Update from drawing destroyed lines.
		rope = null;
		ropeGraphics = null;
		ropeGraphics2 = null;
		ropeCollision = null;
	}

	private void Update ()
	{
		if (ropeGraphics != null) 
			ropeGraphics.Update();
		
		if (ropeGraphics2 != null) 
			ropeGraphics2.Update();
	}

	private void FixedUpdate ()
	{
		// ropeCollision is set in OnEnable and cleared only in OnDisable, and FixedUpdate runs
		// only while the component is enabled.
		ropeCollision.Update();
	}
}
