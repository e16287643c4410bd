/*
 * GuideItem pairs a skill index with two strings, and Scene_TYPE lists space and fish.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public struct GuideItem
{
    public int SkillIndex;
    public string Content;
    public string NeedData;
}

public enum Scene_TYPE
{
    space,
    fish,
}
