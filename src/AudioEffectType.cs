/*
 * Two kinds of audio effect, UI and Fight, numbered 0 and 1.
 */
using UnityEngine;

public enum AudioEffectType
{
    UI,
    Fight
}
