/*
 * Public no-argument handlers on a slime model. They play clips on the AudioSource, set flags on
 * the parent PlayersMovement and the Animator's Spawned bool, toggle the attack hitbox and destroy
 * the parent object.
 */
using UnityEngine;

public class SlimeAnimatorEvents : MonoBehaviour
{
    public GameObject attackBox;
    public GameObject fuzeBox;
    public AudioClip[] clips;

    void Start()
    {
        // Both hitboxes start hidden, and only EnableAttackCollider turns one back on.
        attackBox.SetActive(false);
        fuzeBox.SetActive(false);
    }

    public void PlaySplat()
    {
        // clips needs at least three entries: index 2 is played here, 1 by PlaySlide and 0 by
        // Fusion.
        GetComponent<AudioSource>().clip = clips[2];
        GetComponent<AudioSource>().Play();
    }


    public void PlaySlide()
    {
        GetComponent<AudioSource>().clip = clips[1];
        GetComponent<AudioSource>().Play();
    }

    public void Fusion()
    {
        GetComponent<AudioSource>().clip = clips[0];
        GetComponent<AudioSource>().Play();
    }

    public void SetMovementTriggerable()
    {
       PlayersMovement playersMovement = GetComponentInParent<PlayersMovement>();
       playersMovement.movementTriggerable = true;
    }

    public void SetSpawnedBool()
    {
        GetComponent<Animator>().SetBool("Spawned",true);
    }

    public void SetHitTrigger()
    {
        GetComponentInParent<PlayersMovement>().hitTriggerable = true;
    }

    public void EnableAttackCollider()
    {
        attackBox.SetActive(true);
        // The alreadyAttacked flag is cleared each time the box opens, so it starts fresh for
        // every activation.
        attackBox.GetComponent<SlimeAttackController>().alreadyAttacked = false;
    }

    public void DisableAttackCollider()
    {
        attackBox.SetActive(false);
    }

    public void ForcedDeath()
    {
        // This removes the parent object, so the component must sit on a child of the object to
        // destroy.
        Destroy(transform.parent.gameObject);
    }

    public void SetFuseTrigger()
    {
        GetComponentInParent<PlayersMovement>().fuzeTriggerable = true;
    }

    public void Spawned()
    {
        GetComponentInParent<PlayersMovement>().inputDisabled = false;
    }
}
