using UnityEngine;

public enum SlimeState { Alive, Dying };

public class SlimeDenCreature : Creature
{
	public GameObject Queen;
	public SlimeState State;
	
	// Use this for initialization
	protected override void Awake ()
    {
		base.Awake();
	}

	// Use this for initialization
	protected override void Start ()
    {
        base.Start();
	}

    // delete slimes on den death.
    public override void Death()
    {
        base.Death();
        State = SlimeState.Dying;
        Destroy(Queen);
    }
}
