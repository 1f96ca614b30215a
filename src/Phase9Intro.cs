/*
 * Cut scene that passes straight through: activation immediately sends "Next".
 */
using UnityEngine;

public class Phase9Intro : CutScene {

    protected override void Activate()
    {
        base.Activate();
        SendEvent("Next");

        Debug.Log("SendEvent");
    }
}
