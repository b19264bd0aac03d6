/*
 * Splits the screen among living players' cameras: on Start it collects the camera of each active
 * Player-tagged object whose GamePadCController is alive, then sets each camera's viewport rect by
 * how many there are. GET holds the last instance to wake.
 */
using System.Collections.Generic;
using UnityEngine;

public class CameraManager : MonoBehaviour
{
    public static CameraManager GET;

    void Awake()
    {
        GET = this;
    }

    void Start()
    {
        SplitCamera();
    }

    // One player has the whole screen, two share it side by side, three or four in quarters.
    public void SplitCamera()
    {
        List<Camera> cameras = new List<Camera>();
        foreach (GameObject player in GameObject.FindGameObjectsWithTag("Player"))
        {
            GamePadCController pad = player.GetComponentInChildren<GamePadCController>();
            if (pad != null && pad.State == SlimeState.Alive && pad.MyCamera != null)
                cameras.Add(pad.MyCamera);
        }

        // With four cameras, i 0 gets (0, 0.5) at top left, 1 gets (0.5, 0.5), 2 gets (0, 0) and 3
        // gets (0.5, 0).
        for (int i = 0; i < cameras.Count; i++)
        {
            if (cameras.Count == 1)
                cameras[i].rect = new Rect(0, 0, 1, 1);
            else if (cameras.Count == 2)
                cameras[i].rect = new Rect(i * 0.5f, 0, 0.5f, 1);
            else
                cameras[i].rect = new Rect(i % 2 * 0.5f, i < 2 ? 0.5f : 0, 0.5f, 0.5f);
        }
    }
}
