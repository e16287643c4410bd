/*
 * Two hooks an implementing object provides, one for spawning and one for unspawning.
 */
using UnityEngine;

public interface TF_IReusable
{
    void OnSpawned();
    void OnUnSpawned();
}
