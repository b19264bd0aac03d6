/*
 * MAX_UNSET comes after the four player values, so its value is 4.
 */
using UnityEngine;

public enum PlayerNum
{
    one,
    two,
    three,
    four,

    MAX_UNSET
}
