/*
 * Two languages, with CN as 0 and so the default value.
 */
using UnityEngine;

public enum Language
{
    CN,
    EN,
}
