/*
 * Moves and turns the camera to keep in view every object tagged Player, collected once at Start.
 * Each frame it drops destroyed targets, finds the farthest-apart pair, sizes the WatchArea sphere
 * to half their gap, grows it for the other targets, and centres it between the pair. The camera
 * then eases its rotation toward that centre and its position toward a point above and behind it,
 * scaled by the sphere's radius.
 */
using UnityEngine;
using System.Collections.Generic;

public class MultiFollowCamera : MonoBehaviour {

    public SphereCollider WatchArea;
    private Transform distTarget1, distTarget2;
    const float ExpansionStep = 3f;

    List<Transform> Targets = new List<Transform>();

    Vector3 ChaseTargetAverage = Vector3.zero;
    Vector3 ChaseCenter = Vector3.zero;
    Vector3 SmoothChaseCenter = Vector3.zero;

    float ChaseDampingRotation = 2.0F;

    const float CameraHeightMulti = 1.1f;

    public float TEST = 11;

	// Use this for initialization
	void Start ()
    {

        GameObject[] go = GameObject.FindGameObjectsWithTag("Player");
        foreach (GameObject g in go)
        {
            Targets.Add(g.transform);
        }
    }

    // Update is called once per frame
    void Update ()
    {
        // Destroyed Unity objects compare equal to null, so this prunes them. With no targets
        // left, the camera stops moving.
        Targets.RemoveAll(t => t == null);
        if (Targets.Count == 0)
            return;

        // dist starts at -1, so the first pair compared always wins. A lone target leaves both
        // picks on itself and dist at -1, which the clamp below raises.
        float dist = -1;
        distTarget1 = distTarget2 = Targets[0];

        ChaseTargetAverage = Vector3.zero;
        foreach (Transform t in Targets)
        {
            ChaseTargetAverage += t.position;
            foreach (Transform q in Targets)
            {
                if (t == q)
                    continue;

                float newDist = Vector3.Distance(t.position, q.position);
                if (newDist > dist)
                {
                    dist = newDist;

                    distTarget1 = t;
                    distTarget2 = q;
                }
            }
        }
        if (dist <= .001f)
        {
            dist = 0.001f;
        }

        WatchArea.radius = dist / 2;

        foreach (Transform t in Targets)
        {
            if (t == distTarget1)
                continue;

            if (t == distTarget2)
                continue;

            bool expanding = true;
            while (expanding)
            {
                WatchArea.radius += ExpansionStep;
                // This measures from the sphere's position in the previous frame, because the
                // sphere is moved only after this loop.
                float newDist = Vector3.Distance(WatchArea.transform.position, t.position);

                if (WatchArea.radius > newDist / 2)
                    expanding = false;
                else if (newDist > 100000)
                    expanding = false;
                else if (newDist <= 0)
                    expanding = false;
                else
                    WatchArea.radius += ExpansionStep;
            }
        }


        ChaseTargetAverage /= Targets.Count;
        ChaseCenter = (distTarget1.position + distTarget2.position) / 2;

        TEST = WatchArea.radius;

        WatchArea.transform.position = ChaseCenter;
        SmoothChaseCenter = Vector3.MoveTowards(transform.position, ChaseCenter, Time.deltaTime);
        Quaternion rot = Quaternion.LookRotation(ChaseCenter - transform.position);
        transform.rotation = Quaternion.Slerp(transform.rotation, rot, ChaseDampingRotation * Time.deltaTime);


        WatchArea.transform.localScale = WatchArea.radius * 2 * Vector3.one;


        Vector3 newPos;
        // A radius of 10 places the goal 11 units up and 10 units along z from the centre.
        newPos = new Vector3(WatchArea.transform.position.x, WatchArea.radius * CameraHeightMulti, WatchArea.transform.position.z + WatchArea.radius);

        transform.position = Vector3.Lerp(transform.position, newPos, .01f);
    }
}
