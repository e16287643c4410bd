/*
 * Plain data for one level: an NPC count limit and a kill goal.
 */
using UnityEngine;

public class TK_LevelEntity
{
    public int MaxNPCCount;
    //关卡目标击杀数量
    public int GoalKillCount;
}
