using UnityEngine;

// Zombie (丧尸): the Warmonster scene (Scenes.MsScene) with zombies, an AK47 and a flamethrower.
public static partial class Scenes
{
    static void Zombie()
    {
        var (m, ui) = MsScene(GameType.Zombie, ReciveBluetooth.GAMETYPE.丧尸, MsCreatMonster.SceneType.ss, "green_blood");
        // Zombie1..6 bite, 7 throws monsterBullet from afar
        for (int i = 1; i <= 7; i++) MsMonsterPrefab(GameType.Zombie, "Zombie" + i, i == 7 ? 1 : 0, 50 + 10 * i, 5 + i);
        Kit.Prefab(GameType.Zombie, PrefabType.Effect, "MonsterFire", go => Kit.Add<MonsterFire>(go, f => f.lifeTime = 2));
        var ak = Kit.Gun<GunAK47_Zombie>(m.transform, "GunAK47", 30, 20, true, ui, m.myUIPoint);
        var flame = Kit.Gun<GunFlamethrower>(m.transform, "GunFlamethrower", 100, 0, false);
        // the flame: a trigger 16 ahead of the gun that burns what it touches
        var fire = flame.transform.Find("ShootEff").gameObject;
        Kit.Box(fire, new Vector3(4, 4, 16), true, new Vector3(0, 0, 8));
        Kit.Add<Zombie_MsPlayerHitpoint>(fire);
        Kit.Set(m, "m_Guns", new GunBase[] { ak, flame });
    }
}
