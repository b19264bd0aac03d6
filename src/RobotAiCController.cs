/*
 * Drives an AI creature through wandering, seeking, attacking and dying. Update picks TargetPos
 * for the current state and turns the creature toward it. GetMovementAxis always pushes along the
 * creature's forward, so steering comes only from rotation and speed only from SpeedMulti.
 * ChangeState sets the turn and speed multipliers for each state. An attack is a pause, then a
 * short charge, then a return to seeking, timed by two one-shot System.Timers timers.
 */
using UnityEngine;
using System.Timers;
using System.Linq;
using System.Collections.Generic;

public class RobotAiCController : CharacterController
{
    /// <summary>
    /// This AIState field hides the inherited State, which Update reads as base.State.
    /// </summary>
    public AIState State;

    protected GameObject TargetSlime;
    protected Vector3 TargetPos;

    /// <summary>
    /// Starts at 0, so the first wandering frame picks a destination.
    /// </summary>
    protected float WanderTimer;

    protected float SpeedMulti = 1;
    protected float rotateMulti = 1;


    public float AttackPauseTime = 1.5f;

    public float AttackLurchTime = 0.25f;
    protected float AttackCooldownTime = 2.0f;

    public float AttackChargeSpeed = 7;

    public float SeekRotateSpeedMuliplier = 1.5f;
    public float SeekMoveSpeedMultiplayer = 1.5f;

    public float ChanceToSeekBase = 0.3f;

    public override void Update()
    {
        base.Update();
        // State is set directly rather than through ChangeState, so the last multipliers stay in
        // effect while dying.
        if (base.State == SlimeState.Dying)
            State = AIState.Dying;

        switch (State)
        {
            case AIState.Wandering:

                WanderTimer -= Time.deltaTime;
                if (WanderTimer <= 0)
                {
                    // Integer overload, so this is a whole 3 to 6 seconds.
                    WanderTimer = Random.Range(3, 7);

                    if (Random.Range(0f, 1f) < ChanceToSeekBase)
                    {
                        TargetPos = PondSlimeSpawner.GetNearHomeDen();
                    }
                    else
                        TargetPos = GetWanderPosition();
                }
                // Any candidate in sight switches to seeking, so wandering lasts only while
                // nothing is within SightRadius.
                TargetSlime = FindClosestSlime();
                 if (TargetSlime != null)
                 {
                     ChangeState(AIState.Seeking);
                 }
                break;
            case AIState.Seeking:
                if (TargetSlime != null)
                    TargetPos = TargetSlime.transform.position;

                // The chase ends if the target is destroyed or leaves SightRadius.
                if (TargetSlime == null || Vector3.Distance(TargetSlime.transform.position, transform.position) > myCreature.SightRadius)
                {
                    TargetSlime = null;
                    TargetPos = GetWanderPosition();
                    ChangeState(AIState.Wandering);
                }
                else if (Vector3.Distance(TargetSlime.transform.position, transform.position) < myCreature.AttackRadius)
                {
                    ChangeState(AIState.Attacking);
                    StartAttack();
                }
                break;
            // Attacking does nothing here. The timers started by StartAttack end it, and TargetPos
            // keeps the last seen position.
            case AIState.Attacking:
                break;
            case AIState.Dying:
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

        Quaternion look = Quaternion.LookRotation(TargetPos - myCreature.transform.position);
        myCreature.transform.rotation = Quaternion.Slerp(myCreature.transform.rotation, look, myCreature.TurningSpeedMultiplier * rotateMulti * Time.deltaTime);
    }

    public void StartAttack()
    {
        // AutoReset false makes the timer fire once. Interval is in milliseconds, so 1.5 seconds
        // becomes 1500.
        System.Timers.Timer aTimer = new System.Timers.Timer();
        aTimer.AutoReset = false;
        aTimer.Elapsed += (sender, args) =>
        {
            aTimer.Dispose();

            MiddleAttack();
        };
        aTimer.Interval = AttackPauseTime * 1000;
        aTimer.Start();

    }

    public void MiddleAttack()
    {
        // Charging at AttackChargeSpeed with turning nearly frozen sends the creature straight
        // along its heading.
        SpeedMulti = AttackChargeSpeed;
        rotateMulti = 0.01f;

        System.Timers.Timer aTimer = new System.Timers.Timer();
        aTimer.AutoReset = false;
        aTimer.Elapsed += (sender, args) =>
        {
            aTimer.Dispose();

            //Restore a sane speed
            EndAttack();
        };
        aTimer.Interval = AttackLurchTime * 1000;
        aTimer.Start();
    }

    public void EndAttack()
    {
        //Chase for a bit
        ChangeState(AIState.Seeking);
    }

    public void ChangeState(AIState in_State)
    {
        State = in_State;
        // Dying has no case, so entering it through here would leave the multipliers unchanged.
        switch (in_State)
        {
            case AIState.Wandering:
                rotateMulti = 1;
                SpeedMulti = 1;
                break;
            case AIState.Seeking:
                rotateMulti = SeekRotateSpeedMuliplier;
                SpeedMulti = SeekMoveSpeedMultiplayer;
                break;
            case AIState.Attacking:
                rotateMulti = 2.5f;
                SpeedMulti = 0.01f;
                break;
        }
    }

    public Vector3 GetWanderPosition()
    {
        // Picks a random point in a square of side twice SightRadius around the current position,
        // keeping y.
        Vector3 temp = transform.position;
        temp.x += Random.Range(-myCreature.SightRadius, myCreature.SightRadius);
        temp.z += Random.Range(-myCreature.SightRadius, myCreature.SightRadius);

        
        return temp;
    }

    //Find the closest slime
    private GameObject FindClosestSlime()
    {
        //Get all players, slimes and slime dens
        var players = GameObject.FindGameObjectsWithTag("Player").ToList<GameObject>();
        players.AddRange(GameObject.FindGameObjectsWithTag("Slime").ToList<GameObject>());
        players.AddRange(GameObject.FindGameObjectsWithTag("SlimeDen").ToList<GameObject>());

        GameObject ClosestSlime = null;
        // Only objects within SightRadius count, and the first of them is always taken, so 9999
        // never decides. Ties keep the earlier object, and none in sight returns null.
        float closestDistance = 9999;
        foreach (GameObject go in players)
        {
            float dist = Vector3.Distance(go.transform.position, transform.position);
            if (dist < myCreature.SightRadius)
            {
                if (ClosestSlime == null)
                {
                    closestDistance = dist;
                    ClosestSlime = go;
                }
                else if (dist < closestDistance)
                {
                    closestDistance = dist;
                    ClosestSlime = go;
                }
            }
        }
        return ClosestSlime;
    }

    public override Vector2 GetMovementAxis()
    {
        // For example, speed 1, baseSpeed 5 and the seeking multiplier 1.5 give 0.75 times
        // forward's x and z.
        return new Vector2(myCreature.transform.forward.x, myCreature.transform.forward.z) * (myCreature.speed * myCreature.baseSpeed * SpeedMulti) * .1f;
    }
    public override float GetHitAxis()
    {
        return 0;
    }

    public override Vector2 GetCamAxis()
    {
        return new Vector2();
    }
}
