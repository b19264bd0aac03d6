/*
 * Base component for creatures. Awake finds a Rigidbody and a child CharacterController and links
 * the controller back to this creature. Each Update copies the controller's movement axis into
 * movement. Stats live in a float array indexed by StatType, and ChangeStat calls Death when
 * health drops to zero or below.
 */
using UnityEngine;

public enum EntityType { Player, Slime, Robot };
public enum StatType { Health, Speed, Attack, Carry }
public enum AIState { Wandering, Seeking, Attacking, Dying };

public class Creature : MonoBehaviour
{
    public Vector2 movement;
    public float movementTime;
    public CharacterController myController;
    public Rigidbody body;

    public float speed;
    public float baseSpeed = 50f;
    public float maxSpeed = 5f;
    public float friction = 0.1f;

    public float SightRadius = 20f;
    public float AttackRadius = 2f;
    public float TurningSpeedMultiplier = 2f;

    // Kept by StatType: Health, Speed, Attack, Carry.
    public float[] stats = { 10, 1, 1, 1 };
    public bool isDead;

    protected virtual void Awake()
    {
        body = GetComponent<Rigidbody>();
        myController = GetComponentInChildren<CharacterController>();
        if (myController != null)
            myController.myCreature = this;
    }

    protected virtual void Start()
    {
    }

    protected virtual void Update()
    {
        if (myController != null)
            movement = myController.GetMovementAxis();
    }

    protected virtual void FixedUpdate()
    {
    }

    public float GetStat(StatType type)
    {
        return stats[(int)type];
    }

    public void ChangeStat(StatType type, float amount)
    {
        stats[(int)type] += amount;
        // Health is checked after any stat change, not only a Health change, and isDead lets Death
        // run once. For example, 10 health changed by -12 reaches -2 and dies, and a later -1 does
        // not call Death again.
        if (stats[(int)StatType.Health] <= 0 && !isDead)
        {
            isDead = true;
            Death();
        }
    }

    public virtual void Death()
    {
        isDead = true;
    }
}
