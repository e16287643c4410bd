/*
 * Bridges the next-equation step back to EquationNum. RandomEquation restores the meshes of
 * ReMeshObj, makes and reshuffles a new equation and reopens shooting. TweenAudio plays clip 3
 * only after a correct answer.
 */
using UnityEngine;

public class RunToNextEquation : MonoBehaviour
{
    /// <summary>
    /// 在true情况下  等式更新播放声音
    /// </summary>
    public bool IsCorrectAnswer;
    public GameObject ReMeshObj;

    public static RunToNextEquation RTNE;
    private void Awake()
    {
        RTNE = this;
    }
    public void RandomEquation()
    {
        ReMeshObj.GetComponent<NumberLook>().UnEnableMesh(ReMeshObj.transform);
        EquationNum.equationNum.RandomEquation();
        EquationNum.equationNum.RandomTran();
        EquationNum.equationNum.IsShoot = true;
        IsCorrectAnswer = false;
    }

    public void TweenAudio()
    {
        if (IsCorrectAnswer)
            AudioSource.PlayClipAtPoint(EquationNum.equationNum._audioclip[3], Camera.main.transform.position);
    }
}
