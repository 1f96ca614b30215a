/*
 * Plays the failure sequence after the debris phase. Activation spawns a death camera at the game
 * camera's pose. Once a character exists, it freezes the character's controls, swings the camera
 * onto it and, after three seconds, asks whether to retry. Retrying reloads the mission scene, and
 * declining loads the main menu. Deactivate destroys the death camera, stops both coroutines and
 * re-enables the character's controls.
 */
using UnityEngine;
using System.Collections;

public class Phase9Death : InterfaceScreen
{
    public CharacterStateManager _characterManager;
    public CharacterStateManager characterManager
    {
        get
        {
            if (_characterManager == null)
            {
                _characterManager = Hierarchy.GetComponentWithTag<CharacterStateManager>();
            }
            return _characterManager;
        }
    }

    protected CameraControl _camControl;
    protected CameraControl camControl
    {
        get
        {
            return _camControl ?? (_camControl = Hierarchy.GetComponentWithTag<CameraControl>("CameraControl"));
        }
    }


    public GameObject deathCamObject;
    private CameraParentedPosition cameraScript;

    protected override void Activate()
    {
        base.Activate();

		GA.API.Design.NewEvent("Singleplayer_mission3_Failed"); 

        // Spawned at the game camera's current position and rotation, so the HardCut in
        // DoCameraLook shows no jump.
        GameObject camObject = Instantiate(deathCamObject, Hierarchy.GetComponentWithTag<Transform>("GameCamera").position, Hierarchy.GetComponentWithTag<Transform>("GameCamera").rotation) as GameObject;
        cameraScript = camObject.GetComponentInChildren<CameraParentedPosition>();

        if (characterManager.currentCharacter == null)
        {
            characterManager.onCharacterSpawned += OnCharacterPresent;
        }
        else
        {
            OnCharacterPresent(characterManager.currentCharacter);
        }

        Phase_9_Config config = Hierarchy.GetComponentWithTag<Phase_9_Config>("config");
        config.ChangeStationState(true);
    }

    protected override void Deactivate()
    {
        base.Deactivate();
        // Removes the object holding the CameraParentedPosition found in Activate, which
        // DoCameraLook was steering.
        Destroy(cameraScript.gameObject);

        characterManager.onCharacterSpawned -= OnCharacterPresent;

        StopAllCoroutines();

        AstronautInputController controls = characterManager.currentCharacter.GetComponentInChildren<AstronautInputController>();
        controls.enabled = true;
    }

    private void OnCharacterPresent(GameObject character)
    {
        StartCoroutine(WaitAndShowPopup());
        StartCoroutine(DoCameraLook());

        AstronautInputController controls = character.GetComponentInChildren<AstronautInputController>();
        controls.enabled = false;
    }

    private IEnumerator WaitAndShowPopup()
    {

        yield return new WaitForSeconds(3.0f);

        Notifiers notifier = Hierarchy.GetComponentWithTag<Notifiers>("Notifiers");

        Notifiers.RetryResult result;
        // The player's choice is written into result by the prompt; it is read only after the
        // yielded query finishes.
        yield return notifier.RetryQuery(Localization.Translate( "death_obstacle" ), out result);

        if( result.retry )
        {
            Application.LoadLevel( "SinglePlayerSoyuzMission" );
        }
        else
        {
            Application.LoadLevel( "MainMenu" );
        }
    }

    IEnumerator DoCameraLook()
    {
        camControl.HardCut(cameraScript);
        Transform deathCam = cameraScript.transform;
        // The starting look point is one unit in front of the camera, so the turn begins along the
        // camera's current facing.
        Vector3 origPos = deathCam.position + deathCam.forward;

        // Over three seconds, the look point slides from that starting point toward the
        // character's live position; at progress 0.5, for example, it sits midway between them.
        for (Timer t = new Timer(3.0f); t; )
        {
            deathCam.LookAt(Vector3.Lerp(origPos, characterManager.currentCharacter.transform.position, t.progress), deathCam.up);
            yield return null;
        }

        // After that, the camera tracks the character every frame until Deactivate stops all
        // coroutines.
        while (true)
        {
            deathCam.LookAt(characterManager.currentCharacter.transform.position, deathCam.up);
            yield return null;
        }
    }
}
