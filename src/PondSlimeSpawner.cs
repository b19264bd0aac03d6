/*
 * Marks the home den: the last instance to Awake is the one whose position the static getters
 * report.
 */
using UnityEngine;
using Extensions;

public class PondSlimeSpawner : MonoBehaviour
{
    static PondSlimeSpawner den;

    void Awake()
    {
        den = this;
    }

    public static Vector3 GetHomeDen()
    {
        return den.transform.position;
    }

    public static Vector3 GetNearHomeDen()
    {
        return GetHomeDen() + StaticRandom.RandV3(10, 0, 10);
    }
}
