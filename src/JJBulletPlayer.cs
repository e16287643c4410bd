/*
 * A projectile that travels to a point given by Init and then destroys itself, optionally spawning
 * an explosion effect and playing a sound there first. Awake maps the receiver's current game type
 * to a GameType and asks the resource manager for the explosion prefab, which is stored when the
 * load callback runs.
 */
using UnityEngine;

public class JJBulletPlayer : MonoBehaviour
{
    public Vector3 targetPos;
    GameObject explodePrefab;
    /// <summary>
    /// Stays 0 until Init sets it to 1, so Update does nothing until Init has been called.
    /// </summary>
    int id;
    bool m_Explode;

    void Awake()
    {
        GameType gType = GameType.None;
        if (ReciveBluetooth.Instance.gameType == ReciveBluetooth.GAMETYPE.狙击)
            gType = GameType.Sniper;
        else if (ReciveBluetooth.Instance.gameType == ReciveBluetooth.GAMETYPE.战地)
            gType = GameType.Wow;

        ResourcesMgr.Instance.LoadPrefab(gType, PrefabType.Effect, "Exp_Wave_06",
            (prefab) =>
            {
                explodePrefab = prefab;
            }
            );
    }

	void Update ()
    {
        if (id == 0)
            return;
        // Moves along its own forward axis at 50 units per second, so it reaches targetPos only if
        // already aimed at it, and stops there.
        transform.Translate(Vector3.forward * Mathf.Min(50 * Time.deltaTime, Vector3.Distance(transform.position, targetPos)));
        // The 0.5 tolerance lets the bullet finish within half a unit of targetPos.
        if (Vector3.Distance(transform.position, targetPos) < 0.5f)
        {
            if (m_Explode)
            {
                Instantiate(explodePrefab, targetPos, Quaternion.identity);
                AudioPlayController.audioManager.PlayAudio(8);
            }
            Destroy(gameObject);
        }
	}

    public void Init(Vector3 _pos, bool explode = true)
    {
        id = 1;
        targetPos = _pos;
        m_Explode = explode;
    }
}
