/*
 * Base for whatever steers a creature: it holds the life state and the creature it drives, and
 * subclasses supply the movement, hit and camera axes, with fuzing at 0 by default. Start reads
 * myCreature's scale, so myCreature must be set first.
 */
using UnityEngine;

public abstract class CharacterController : MonoBehaviour
{
    public SlimeState State;
    public Creature myCreature;

    public float DeathTime = 1f;
    protected float dyingTime;
    protected bool didDestroy;
    protected Vector3 startScale;

    public virtual void Start()
    {
        startScale = myCreature.transform.localScale;
    }

    public virtual void Update()
    {
    }

    public abstract Vector2 GetMovementAxis();
    public abstract float GetHitAxis();
    public abstract Vector2 GetCamAxis();

    public virtual float GetFuzeAxis()
    {
        return 0;
    }
}
