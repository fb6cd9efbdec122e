/*
 * Applies the frame rate set in the inspector as Unity's target rate on Awake.
 */
using UnityEngine;

public class Init : MonoBehaviour
{
    public int frameRate;
    void Awake()
    {
        Application.targetFrameRate = frameRate;
    }
}
