/*
 * Each frame, stores the squared distance from this object to the current character; with no
 * character present, the last value is kept.
 */
using UnityEngine;

public class Phase9DistanceFromPlayer : MonoBehaviour {
    
    public float distance { get; set; }
    
    private CharacterStateManager characterStateManager;
    
    // Use this for initialization
    protected void Start () {
        characterStateManager = Hierarchy.GetComponentWithTag<CharacterStateManager>("CharacterStateManager");
	}
	
	// Update is called once per frame
	protected void Update () {
        if (characterStateManager.currentCharacter == null) {
            return;
        }

        // Squared values still order correctly, so no square root is needed.
        distance = (transform.position - characterStateManager.currentCharacter.transform.position).sqrMagnitude;
	}
}
