/*
 * Switches to fullscreen 640×480 and targets 30 frames per second when enabled.
 */
using UnityEngine;

public class GraphicalSettings : MonoBehaviour
{
    private void OnEnable()
    {
        Screen.SetResolution(640, 480, true);
        Application.targetFrameRate = 30;
    }
}
