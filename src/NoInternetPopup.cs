/*
 * Draws a no-internet label sized at 20% by 10% of the screen; Activate only waits the given
 * number of seconds.
 */
using System.Collections;
using UnityEngine;

public class NoInternetPopup : MonoBehaviour
{
    private void OnGUI()
    {
        GUILayout.Label("No Internet Available ", CustomGUIScale.Size(20f, 10f));
    }

    public IEnumerator Activate(float seconds)
    {
        yield return new WaitForSeconds(seconds);
    }
}
