/*
 * Shows the character only while the screens it is tied to are open. A copy of the prefab is
 * spawned at the spawn point when any screen in showOnScreens is active, and destroyed when none
 * are. UpdateState drives both steps, and subscribers get each new instance through
 * onCharacterSpawned.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CharacterStateManager : SpaghettiStateManager
{
    public GameObject prefabToSpawn;
    public Transform spawnPosition;

    public GameObject currentCharacter { get; private set; }

    /// <summary>
    /// Starts with a no-op handler, so SpawnCharacter can raise the event without a null check.
    /// </summary>
    public event Action<GameObject> onCharacterSpawned = a => {};

    public List<InterfaceScreen> showOnScreens;

    void SpawnCharacter()
    {
        currentCharacter = (GameObject) UnityEngine.Object.Instantiate(prefabToSpawn);
        currentCharacter.transform.rotation = spawnPosition.rotation;
        currentCharacter.transform.position = spawnPosition.position;
        onCharacterSpawned(currentCharacter);
    }



    public override void UpdateState(List<InterfaceScreen> activeScreens)
    {
        // The activeScreens argument is not read; the test goes through screenManager against
        // showOnScreens instead.
        if (screenManager.AreAnyActive(showOnScreens))
        {
            // The null check keeps repeated updates from spawning a second copy.
            if (currentCharacter == null)
                SpawnCharacter();
        }
        else
        {
            if (currentCharacter != null)
            {
                UnityEngine.MonoBehaviour.Destroy(currentCharacter);
                // Clearing the field lets the next matching update spawn a fresh copy.
                currentCharacter = null;
            }
        }
    }
}
