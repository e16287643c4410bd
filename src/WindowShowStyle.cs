/*
 * Six window show styles, with Normal as 0 and so the default value.
 */
using DG.Tweening;
using UnityEngine;

//窗口使用的动画模式
public enum WindowShowStyle
{
    Normal,

    CenterToBig,

    FromTop,

    FromDown,

    FromLeft,

    FromRight
}
