/*
 * StartMove collects the positions of the pos transforms in list order and sends this object along
 * them with iTween at speed 10, moving first to the path start and without looping.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class jjMovePath : MonoBehaviour {
    public List<Transform> pos = new List<Transform>();

    public void StartMove()
    {
        Hashtable args = new Hashtable();
        List<Vector3> posList = new List<Vector3>();
        for(int i=0; i< pos.Count; i++)
        {
            posList.Add(pos[i].position);
        }
        args.Add("speed", 10f);
        args.Add("path", posList.ToArray());
        args.Add("movetopath", true);
        args.Add("loopType", iTween.LoopType.none);
        iTween.MoveTo(this.gameObject, args);
    }
}
