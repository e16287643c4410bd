/*
 * Four message view kinds, Ok, Cancel, OkAndCancel and NoBtn, numbered 0 to 3.
 */
using UnityEngine;

public enum MessageViewType
{
    Ok,
    Cancel,
    OkAndCancel,
    NoBtn
}
