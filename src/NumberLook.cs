/*
 * Handles one quiz number object. Each frame it turns to face cam. While a Player-tagged collider
 * is inside its trigger it grows to scale 140 and turns Aim red, and it returns to 105 and white
 * on exit. EquationNum uses PlayTween after a wrong hit and EnableMesh after a correct one, and
 * RunToNextEquation calls UnEnableMesh to restore the hidden children.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class NumberLook : MonoBehaviour
{
    public Transform cam;
    public Image Aim;
    public void PlayTween()
    {
        // Shakes for 0.8 s with strength 0.2 on each axis, vibrato 10 and randomness 90, without
        // snapping and fading out.
        transform.DOShakePosition(0.8f, new Vector3(0.2f, 0.2f, 0.2f), 10, 90f, false, true).SetEase(Ease.OutQuad).SetAutoKill();
    }
    void Update()
    {
        transform.LookAt(cam);
    }

    /// <summary>
    /// 瞄准
    /// </summary>
    /// <param name="other"></param>
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            transform.localScale = new Vector3(140, 140, 140);
            Aim.color = new Color(1, 0, 0);
        }
    }
    /// <summary>
    /// 移开
    /// </summary>
    /// <param name="other"></param>
    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            transform.localScale = new Vector3(105, 105, 105);
            Aim.color = new Color(1, 1, 1);
        }
    }

    /// <summary>
    /// 添加物体组件
    /// </summary>
    /// <param name="tran"></param>
    public void AddBoxCollider(Transform tran)
    {
        for (int i = 0; i < tran.childCount; i++)
        {
            // Adds one collider per child on every call, so repeated calls stack colliders.
            tran.GetChild(i).gameObject.AddComponent<BoxCollider>();
        }
    }
    /// <summary>
    /// 删除物体组件
    /// </summary>
    /// <param name="tran"></param>
    public void ReMoveBoxCollider(Transform tran)
    {
        for (int i = 0; i < tran.childCount; i++)
        {
            if (tran.GetChild(i).gameObject.GetComponent<BoxCollider>())
            {
                Destroy(tran.GetChild(i).gameObject.GetComponent<BoxCollider>());
            }
        }
    }

    /// <summary>
    /// 取消子对象遮挡物
    /// </summary>
    /// <param name="obj"></param>
    public void EnableMesh(Transform obj)
    {
        for (int i = 0; i < obj.childCount; i++)
        {
            // Every child needs a MeshRenderer, or GetComponent returns null here.
            obj.GetChild(i).gameObject.GetComponent<MeshRenderer>().enabled = false;
        }
    }
    /// <summary>
    /// 启动子对象遮挡物
    /// </summary>
    /// <param name="obj"></param>
    public void UnEnableMesh(Transform obj)
    {
        for (int i = 0; i < obj.childCount; i++)
        {
            // Stops at the first child that is already enabled. For example, if child 0 is
            // visible, no later child is re-enabled, so this relies on all children having been
            // hidden together by EnableMesh.
            if (!obj.GetChild(i).gameObject.GetComponent<MeshRenderer>().enabled)
            {
                obj.GetChild(i).gameObject.GetComponent<MeshRenderer>().enabled = true;
            }
            else
            {
                return;
            }
        }
    }
}
