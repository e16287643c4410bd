/*
 * Five container kinds, LT, RT, LB, RB and Center, valued 0 to 4.
 */
using UnityEngine;

public enum WindowUIContainerType
{
    LT,
    RT,
    LB,
    RB,
    Center
}
