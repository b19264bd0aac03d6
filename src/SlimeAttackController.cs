/*
 * Deals damage once until rearmed: the first creature other than its owner to enter the trigger
 * loses the owner's Attack in health, until alreadyAttacked is cleared.
 */
using UnityEngine;

public class SlimeAttackController : MonoBehaviour
{
    public bool alreadyAttacked;

    void OnTriggerEnter(Collider other)
    {
        Creature myCreature = GetComponentInParent<Creature>();
        Creature target = other.GetComponentInParent<Creature>();
        if (alreadyAttacked || target == null || target == myCreature)
            return;

        target.ChangeStat(StatType.Health, -myCreature.GetStat(StatType.Attack));
        alreadyAttacked = true;
    }
}
