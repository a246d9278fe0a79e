/*
 * Turns off vsync so that the 60 frames per second target takes effect.
 */
using UnityEngine;

public class Frames : MonoBehaviour
{
    private void Awake()
    {
        QualitySettings.vSyncCount = 0;
        Application.targetFrameRate = 60;
    }
}
