/*
 * Gives the base hitpoint a MonsterFire effect prefab loaded in Awake; the property is null until
 * the load callback runs.
 */
using UnityEngine;

public class Zombie_MsPlayerHitpoint : MsPlayerHitpoint
{
	GameObject m_FireEffectPrefab;
	protected override GameObject FireEffectPrefab
	{
		get{ return m_FireEffectPrefab; }
	}

	void Awake()
	{
		Singleton<ResourcesMgr>.Instance.LoadPrefab(GameType.Zombie, PrefabType.Effect, "MonsterFire" , (prefab)=>{m_FireEffectPrefab=prefab;});
	}
}
