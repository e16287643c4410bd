/*
 * Ends an endless-mode round when this object's 2D collider touches something tagged FruitImage.
 * It freezes the shared game state held by EndlessUi, EndlessFruitChang and EndlessFruitCreat,
 * starts the score animation, and writes the survival time and points into the result texts.
 * Touching an object tagged FruitImage2 only sets IsCollder, which nothing in this class clears
 * after Start. Start must run first, because it looks up the texts and the animator by scene
 * object name.
 */
using UnityEngine;
using UnityEngine.UI;


public class EndlessAnim : MonoBehaviour
{
    public Vector3 Fruitpos;
    //产生碰撞
    public bool IsCollder;

    //局结算的动画
    public Animator Integral;
    public Text label;


    private float num;
    private float i;
    private float Timer;
    //是否在等待读条
    private bool WaitLoad;

    public Text OverText;

    public bool PlayUnLock;

    // Use this for initialization
    void Start()
    {
        //当前存活时间
        OverText = GameObject.Find("OverText").GetComponent<Text>();
        //产生碰撞
        IsCollder = false;
        //积分动画
        Integral = GameObject.Find("GameOver").GetComponent<Animator>();
        label = GameObject.Find("IntegralTxt").GetComponent<Text>();
        //读条计时
        WaitLoad = false;
    }

    /// <summary>
    /// Runs on every physics step while contact lasts, so the game-over block repeats each step;
    /// every assignment in it sets a fixed value, so repeating it changes nothing.
    /// </summary>
    void OnCollisionStay2D(Collision2D other)
    {
        //产生与水果的碰撞
        //产生碰撞1
        if (other.gameObject.tag == ("FruitImage"))
        {
            //计时开始
            PlayUnLock = true;

            EndlessUi.us.BG.SetActive(true);
            EndlessFruitChang.us.btn1.enabled = false;
            EndlessFruitChang.us.btn2.enabled = false;
            EndlessFruitChang.us.btn3.enabled = false;
            //结束游戏
            EndlessUi.us.isOver = true;
            EndlessUi.us.TimeWork = false;
            EndlessFruitCreat.spwan.isMove = false;
            EndlessFruitCreat.spwan.isSpwan = false;
            //开启播放积分动画
            Integral.SetBool("Integral", true);
            OverText.text = "本局坚持: " + EndlessUi.us.TimeMinute.ToString() + ":" + EndlessUi.us.TimeSecond.ToString();
            OverText.transform.localScale = new Vector3(1.333f, 1.333f, 1.333f);
            label.text = "获得积分:  " + EndlessUi.us.Integral.ToString() ;
            label.transform.localScale = new Vector3(1.333f, 1.333f, 1.333f);
            //开启等待读条动画状态
            WaitLoad = true;
        }
        //产生与按钮的碰撞
        //产生碰撞2
        if (other.gameObject.tag == ("FruitImage2"))
        {
            IsCollder = true;
        }
    }
}
