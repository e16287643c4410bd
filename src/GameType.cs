/*
 * Thirteen game kinds with None first, so zero and the default value mean None.
 */
using UnityEngine;

public enum GameType
{
    None,
    Space,
    Warmonster,
    Fruit,
    Fish,
    Tank,
    Zombie,
    Sniper,
    TowerDefence,
    OldFactory,
    Wow,
    Jurassic,
    NumberGame
}
