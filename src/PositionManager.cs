/*
 * Collects this object's transforms in Start, its own included, since GetComponentsInChildren
 * returns it too, and UpdatePos returns a random one of them.
 */
using UnityEngine;

public class PositionManager : MonoBehaviour {
    public Transform[] myPosList;

    private void Start()
    {
        myPosList = GetComponentsInChildren<Transform>();
    }

    public Transform UpdatePos()
    {
        int randomNum = Random.Range(0, myPosList.Length);
        return myPosList[randomNum];
    }
}
