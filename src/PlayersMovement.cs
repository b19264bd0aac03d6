/*
 * Drives a player-controlled creature. Update times how long movement input is held and fires the
 * hit animation or activates the child fusing object when their axes pass 0.1. FixedUpdate turns
 * that hold time into a pulsing speed, pushes the body, turns it toward its velocity, then applies
 * friction and caps horizontal speed.
 */
using UnityEngine;

public class PlayersMovement : Creature
{

    public EntityType myType;

    public GameObject fusingController;

    public float sineSpeed = 9f;
    public float amplitude = 1f;
    public bool inputDisabled = false;

    public bool movementTriggerable = true;


    public bool hitTriggerable = true;
    public bool fuzeTriggerable = true;

    public float disableTimer = 5f;

    protected override void Awake()
    {
        base.Awake();
        fusingController = GetComponentInChildren<FuzingController>().gameObject;
        fusingController.SetActive(false);
    }
    protected override void Start()
    {
        base.Start();
    }

    protected override void Update()
    {
        base.Update();

        if (movement.magnitude > 0.1f)
        {
            movementTime += Time.deltaTime;
        }
        else
        {
            movementTime = 0f;
            movementTriggerable = true;
        }
        if (!inputDisabled)
        {
            if (myController.GetHitAxis() > 0.1 && hitTriggerable)
            {
                GetComponentInChildren<Animator>().SetTrigger("HitTrigger");
                hitTriggerable = false;
            }

            if (myController.GetFuzeAxis() > 0.1 && fuzeTriggerable)
            {
                fusingController.SetActive(true);
                fusingController.GetComponent<FuzingController>().awake = true;
                fuzeTriggerable = false;
            }
        }
    }


    protected override void FixedUpdate()
    {
        if (myType == EntityType.Slime)
        {
            // A Slime skips all physics, including friction and the speed cap, until disableTimer
            // (5 seconds by default) runs out.
            disableTimer -= Time.fixedDeltaTime;

            if (disableTimer > 0)
                return;
        }

        base.FixedUpdate();
        // With the 1.57079 phase, time 0 gives sin(-14.137) = -1, so speed starts at amplitude - 1
        // (0 by default). It peaks at amplitude + 1 about 0.35 s later and repeats every 2π/9 ≈
        // 0.7 s.
        speed = Mathf.Sin((movementTime - 1.57079f) * sineSpeed) + amplitude;

        if (!inputDisabled)
        {
            // Fires the movement animation at the first trough of the pulse. It fires only once
            // per hold, because movementTriggerable is reset only when input drops below 0.1.
            if (speed < .05f && movementTriggerable)
            {
                if (movement.magnitude > 0.1f)
                {
                    GetComponentInChildren<Animator>().SetTrigger("MovementTrigger");
                    movementTriggerable = false;
                }
            }

            if (movement.x != 0 || movement.y != 0)
            {
                body.AddForce(new Vector3(movement.x, 0, movement.y) * (speed * baseSpeed));
                var look = Vector3.Normalize(body.velocity);


                // The look target moves 20% of the way from the current facing toward the velocity
                // direction, so the body turns gradually. Y stays at its own height so it never
                // tilts.
                look.x = Mathf.Lerp((transform.position.x + transform.forward.x), look.x + transform.position.x, .2f);
                look.y = transform.position.y;
                look.z = Mathf.Lerp((transform.position.z + transform.forward.z), look.z + transform.position.z, .2f);

                transform.LookAt(look);
            }
        }


        
        // Friction is applied every step. Only the horizontal part is clamped to maxSpeed, so
        // vertical velocity such as falling is kept.
        body.velocity = Vector3.Lerp(body.velocity, Vector3.zero, friction);
        Vector2 temp = new Vector2(body.velocity.x, body.velocity.z);

        temp = Vector2.ClampMagnitude(temp, maxSpeed);

        body.velocity = new Vector3(temp.x, body.velocity.y, temp.y);
    }

    public override void Death()
    {
        myController.State = SlimeState.Dying;
    }
}
