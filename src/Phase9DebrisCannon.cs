/*
 * Fires debris at the current character at random intervals. Start arms a timer, which waits a
 * random time between the two serialized bounds and then calls FirePart; FirePart rearms the timer
 * on every path, so firing repeats for the object's lifetime. A shot spawns a random debris prefab
 * halfway between the cannon and the player, turned to face the player.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class Phase9DebrisCannon : MonoBehaviour {
    [SerializeField]
    private float minRandomInterval;
    [SerializeField]
    private float maxRandomInterval;
    [SerializeField]
    private float debrisSpeedPerSecond;
    [SerializeField]
    private GameObject[] debrisParts;
    
    private CharacterStateManager characterStateManager;

	private GameObject player
	{
		get
		{
			return characterStateManager.currentCharacter;
		}
	}

    private List<GameObject> firedParts;
    
    private float currentWaitTime;
    
    // Use this for initialization
    protected void Start () {
        firedParts = new List<GameObject>();
        characterStateManager = Hierarchy.GetComponentWithTag<CharacterStateManager>("CharacterStateManager");

        StartTimer();
    }
    
    // Update is called once per frame
    protected void Update () {
    }
    
    IEnumerator TimeIterator()
    {
        yield return new WaitForSeconds(currentWaitTime);
        FirePart();
    }
    
    void StartTimer()
    {
        currentWaitTime = UnityEngine.Random.Range(minRandomInterval, maxRandomInterval);
        
        // Stopping by name first keeps a single pending wait, even if StartTimer is called while
        // one is still running.
        StopCoroutine("TimeIterator");
        StartCoroutine("TimeIterator");
    }
    
    void FirePart()
    {
		// With no character present, nothing is fired, but the timer is rearmed to try again.
		if( player == null )
		{
			StartTimer();
			return;
		}

        Debug.Log("FIRE!");

        Vector3 startPos = Vector3.Lerp(transform.position, player.transform.position, 0.5f);

        GameObject firedPart = Instantiate((GameObject)Arrays.PickRandom(debrisParts), startPos, Quaternion.identity) as GameObject;
        firedPart.transform.LookAt(player.transform.position);
        firedParts.Add(firedPart);
        
        StartTimer();
    }
}
