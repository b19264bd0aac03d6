/*
 * Once awake is set, it fuses on the next Update: the nearest active Slime-tagged object closer
 * than 3 units gives its health to the parent creature and is destroyed. The animator gets
 * FuzeTrigger even when nothing was near, and the controller then switches itself off.
 */
using UnityEngine;

public class FuzingController : MonoBehaviour
{
    public bool awake;

    float reach = 3f;

    void Update()
    {
        if (!awake)
            return;

        Creature player = GetComponentInParent<Creature>();
        GameObject nearest = null;
        float nearestDistance = reach;
        foreach (GameObject slime in GameObject.FindGameObjectsWithTag("Slime"))
        {
            float dist = Vector3.Distance(slime.transform.position, transform.position);
            if (dist < nearestDistance)
            {
                nearestDistance = dist;
                nearest = slime;
            }
        }

        if (nearest != null)
        {
            player.ChangeStat(StatType.Health, nearest.GetComponent<Creature>().GetStat(StatType.Health));
            Destroy(nearest);
        }

        player.GetComponentInChildren<Animator>().SetTrigger("FuzeTrigger");
        awake = false;
        gameObject.SetActive(false);
    }
}
