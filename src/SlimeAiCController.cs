/*
 * Moves a slime between random points around its home den. Start, and each arrival, pick a target
 * by rejection sampling. The slime heads straight at it with a unit direction, waits a whole 1 or
 * 2 seconds once within 1 unit of it, then picks the next. Update also plays the dying shrink and
 * destroys the creature when it ends.
 */
using UnityEngine;
using Extensions;

public class SlimeAiCController : CharacterController {
    public Vector2 homeLocation;
    public Vector2 currentTarget;
    public Vector2 output;
    public float delay;

    /// <summary>
    /// True while waiting; the movement output is zero during that time.
    /// </summary>
    bool delaySet;

    [Range(0, 30)]
    public float aoeOffset = 15f;
    public override void Start()
    {
        base.Start();
        delay = 0;
        currentTarget = GenerateLocation();
        output = currentTarget - new Vector2(transform.position.x, transform.position.z);
        output = output.normalized;
    }

    public override void Update()
    {
        base.Update();

        if(delaySet)
        {
            delay -= Time.deltaTime;
            if(delay < 0)
            {
                delaySet = false;
                currentTarget = GenerateLocation();
                output = currentTarget - new Vector2(transform.position.x, transform.position.z);
                output = output.normalized;
            }
            else
            {
                output = Vector2.zero;
            }
        }
        else
        {
            output = currentTarget - new Vector2(transform.position.x, transform.position.z);
            output = output.normalized;
        }

        // Checking !delaySet stops the wait from restarting every frame while the slime sits near
        // its target.
        if(Vector2.Distance(new Vector2(transform.position.x, transform.position.z), currentTarget) < 1.0f && !delaySet)
        {
            ResetDelay();
        }

        switch (State)
        {
            case SlimeState.Dying:
                dyingTime += Time.deltaTime;

                float scale = (DeathTime - dyingTime) / DeathTime;
                scale *= scale;


                if (dyingTime >= DeathTime && !didDestroy)
                {
                    Destroy(myCreature.gameObject);

                    didDestroy = true;
                }

                myCreature.transform.localScale = startScale * scale;
                break;
        }
    }

    public override Vector2 GetMovementAxis()
    {
        return output;
    }

    public override float GetHitAxis()
    {
        return 0f;
    }

    Vector2 GenerateLocation()
    {
        Vector3 homeHive = PondSlimeSpawner.GetHomeDen();
        Vector2 location;
        do
        {
            // Rejects points closer than min(11, aoeOffset) to the den or min(7, aoeOffset) to the
            // slime. At 15, an accepted point lies in a 30-wide square around the den but outside
            // radius 11. At aoeOffset 0, the first point, the den itself, is accepted.
            location = new Vector2(Random.Range(-aoeOffset, aoeOffset) + homeHive.x, Random.Range(-aoeOffset, aoeOffset) + homeHive.z);
        }
        while(Vector2.Distance(location, new Vector2(homeHive.x, homeHive.z)) < Mathf.Min(11.0f, aoeOffset) ||
            Vector2.Distance(location, new Vector2(transform.position.x, transform.position.z)) < Mathf.Min(7.0f, aoeOffset));
        return location;
    }

    void ResetDelay()
    {
        // Integer overload, so the delay is 1 or 2.
        delay = Random.Range(1, 3);
        delaySet = true;
    }

    private void OnDrawGizmos()
    {
        // The target's y holds world z, and the cube is drawn at height 0.
        Gizmos.DrawCube(new Vector3(currentTarget.x, 0, currentTarget.y), Vector3.one );
    }

    public override Vector2 GetCamAxis()
    {
        return new Vector2();
    }
}
