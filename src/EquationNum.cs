/*
 * Runs a ten-shot arithmetic quiz. It builds a random addition or subtraction whose answer is 0..9
 * and shuffles the positions of the number objects. On each left click it casts a ray from the
 * screen centre to find which number was hit. A Number-tagged hit whose object name equals the
 * answer counts as correct, and any other Number-tagged hit counts as wrong; either way the
 * counters, texts, tweens and sounds update and the total rises. Below ten answers, it hands the
 * hit object to RunToNextEquation.RTNE, triggers the next-equation animation and blocks shooting
 * until RunToNextEquation.RandomEquation reopens it. At ten answers it shows correct × 10 as the
 * score and sets GameOver, which stops all input.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class EquationNum : MonoBehaviour
{
    public AudioSource _audio;
    /// <summary>
    /// Each clip has its own role: 0 is a wrong hit, 1 a correct hit, 2 game over, 3 the
    /// correct-answer transition played by RunToNextEquation, and 4 every shot, so at least five
    /// clips are needed.
    /// </summary>
    public AudioClip[] _audioclip;
    //等式文本
    Text TheEquation;
    //等式参数
    int a, b, c;

    /// <summary>
    /// OnClickTargetNumber restarts entries 0 and 1 of both arrays, so each counter text needs at
    /// least two DOTweenAnimation components.
    /// </summary>
    DOTweenAnimation[] m_CorrectDTA;        //正确个数数字播放动画列表
    DOTweenAnimation[] m_ErrorDTA;          //错误个数数字播放动画列表
    Animator m_TotalText;                           //总数播放动画
    Text m_CorrectAnswers;                          //正确个数文本
    Text m_ErrorAnswers;                            //错误个数文本
    Text m_TotalAnswers;                            //总数文本
    int m_NumOfCorrectAnswers;                      //正确个数
    int m_NumOfErrorAnswers;                        //错误个数
    int m_NumOfTotalAnswers;                        //总数
    public bool GameOver;                           //是否游戏结束
    public Transform[] NumObjList;                  //所有数物体列表
    public Animator NextEquationAnim;               //下一个等式动画
    Text m_NextEquationText;                        //下一个等式文本

    /// <summary>
    /// Awake sets this to the instance that last woke, and RunToNextEquation reaches the quiz
    /// through it.
    /// </summary>
    public static EquationNum equationNum;

    /// <summary>
    /// Cleared after each answer that does not end the game, so no shot counts until
    /// RunToNextEquation sets it back to true.
    /// </summary>
    public bool IsShoot;
    public GameObject FragmentPre;//碎片预制
    public GameObject StarPS;//星星特效预制
    public GameObject Panel;
    private void Awake()
    {
        equationNum = this;
    }
    void Start()
    {
        IsShoot = true;
        m_NumOfCorrectAnswers = 0;
        m_NumOfErrorAnswers = 0;
        m_NumOfTotalAnswers = 0;
        GameOver = false;

        // GameObject.Find matches exact names among active objects only, so an inactive or renamed
        // object leaves a null reference here.
        m_CorrectAnswers = GameObject.Find("NumOfCorrectAnswers").GetComponent<Text>();
        m_CorrectDTA = m_CorrectAnswers.gameObject.GetComponents<DOTweenAnimation>();
        m_ErrorAnswers = GameObject.Find("NumOfErrorAnswers").GetComponent<Text>();
        m_ErrorDTA = m_ErrorAnswers.gameObject.GetComponents<DOTweenAnimation>();
        m_TotalAnswers = GameObject.Find("TotalAnswers").GetComponent<Text>();
        m_TotalText = GameObject.Find("TotalAnswersImage").GetComponent<Animator>();
        TheEquation = GameObject.Find("Equation").GetComponent<Text>();
        m_NextEquationText= NextEquationAnim.gameObject.GetComponent<Text>();

        RandomEquation();
        RandomTran();
    }

    /// <summary>
    /// 随机物体位置
    /// </summary>
    public void RandomTran() {
        Vector3 v3;
        int index;
        // Each slot swaps with a random slot at or after it, because the integer Random.Range
        // excludes its max. This gives a random permutation of the positions. For example, with 3
        // objects, i = 0 picks from 0..2 and i = 1 picks from 1..2.
        for (int i = 0; i < NumObjList.Length; i++) {
            v3 = NumObjList[i].position;
            index = Random.Range(i, NumObjList.Length);
            NumObjList[i].position = NumObjList[index].position;
            NumObjList[index].position = v3;
        }
    }

    void Update()
    {
        if (GameOver) return;

        // The A and D keys regenerate or reshuffle directly, without checking IsShoot.
        if (Input.GetKeyDown(KeyCode.A))
        {
            RandomEquation();
        }
        //点击
        if (Input.GetMouseButtonDown(0))
        {
            OnClickTargetNumber();
        }
        if (Input.GetKeyDown(KeyCode.D))
        {
            RandomTran();
        }
    }
    private void OnDestroy()
    {
        for(int i = 0; i < _audioclip.Length; i++)
        {
            _audioclip[i] = null;
        }
        _audioclip = null;
    }
    /// <summary>
    /// 随机等式
    /// </summary>
    public void RandomEquation()
    {
        // The integer Random.Range excludes 2, so this yields 0 or 1 with even odds.
        int calculateType = Random.Range(0, 2);
        switch (calculateType)
        {
            case 0:
                // Addition draws a in 0..9 and b in 0..9-a, so the sum never exceeds 9. For
                // example, a = 7 gives b in 0..2 and c in 7..9.
                CalculateTheAddEquation();
                break;
            case 1:
                CalculateTheSubTractEquation();
                break;
        }
    }

    /// <summary>
    /// 计算加法等式
    /// </summary>
    public void CalculateTheAddEquation()
    {
        //随机 
        a = Random.Range(0, 10);
        //计算 使得b不会大于10；
        b = Random.Range(0, 10 - a);
        //计算 正确的答案
        c = a + b;
        //设置到文本
        TheEquation.text = a + "+" + b;
    }
    /// <summary>
    /// 计算减法等式
    /// </summary>
    public void CalculateTheSubTractEquation()
    {
        // a is 0..9 and b is 0..a, so c is never negative. For example, a = 4 gives b and c both
        // in 0..4.
        a = Random.Range(0, 10 );
        b = Random.Range(0, a + 1);
        c = a - b;
        TheEquation.text = a + "-" + b ;
    }

    /// <summary>
    /// 射击数
    /// </summary>
    public void OnClickTargetNumber()
    {
        // Clicks are ignored while waiting for the next equation or after game over.
        if (IsShoot == false || GameOver) return;
        // The shot clip plays before the raycast, so it also plays on a miss.
        AudioSource.PlayClipAtPoint(_audioclip[4], Camera.main.transform.position);
        RaycastHit raycastHit;
        // Aims from the exact screen centre as a fixed crosshair, not from the mouse position.
        Vector2 TheMiddleScreen = new Vector2(Screen.width / 2, Screen.height / 2);
        Ray a_Ray = Camera.main.ScreenPointToRay(TheMiddleScreen);
        // A miss, or a hit on an object not tagged Number, changes no counter.
        if (Physics.Raycast(a_Ray, out raycastHit) && raycastHit.collider.CompareTag("Number"))
        {
            //打对了
            if (int.Parse(raycastHit.collider.gameObject.name) == c)
            {
                // Number objects are matched by their GameObject name, which must be integer text
                // or int.Parse throws. This flag makes RunToNextEquation.TweenAudio play the
                // correct-answer clip.
                RunToNextEquation.RTNE.IsCorrectAnswer = true;
                //取消打对了的碰撞框
                raycastHit.collider.gameObject.GetComponent<NumberLook>().EnableMesh(raycastHit.collider.transform);

                GameObject star = Instantiate(StarPS, raycastHit.collider.transform.position, Quaternion.identity);
                Destroy(star, 2);
                GameObject fragment = Instantiate(FragmentPre, raycastHit.collider.transform.position, Quaternion.identity);
                Destroy(fragment, 1.5f);
                AudioSource.PlayClipAtPoint(_audioclip[1], Camera.main.transform.position);
                //增加正确个数
                m_NumOfCorrectAnswers++;
                m_CorrectAnswers.text = m_NumOfCorrectAnswers.ToString();
                m_CorrectDTA[0].DORestart();
                m_CorrectDTA[1].DORestart();
                //增加总数
                m_NumOfTotalAnswers++;
                //判断是否赢了
                if (m_NumOfTotalAnswers >= 10)
                {
                    // Both branches add to the same total, so the game ends after the tenth scored
                    // shot. For example, 7 correct answers give a score of 70.
                    print("游戏结束");
                    //最后的分数直接乘10
                    m_TotalAnswers.text = (m_NumOfCorrectAnswers * 10).ToString();
                    //游戏结束 播放结束动画
                    m_TotalText.SetTrigger("GameOver");
                    AudioSource.PlayClipAtPoint(_audioclip[2], Camera.main.transform.position);
                    // Hiding Panel and setting GameOver stops both Update and OnClickTargetNumber
                    // from acting again.
                    Panel.SetActive(false);
                    GameOver = true;
                }
                else
                {
                    //设置更新的物体
                    RunToNextEquation.RTNE.ReMeshObj = raycastHit.collider.gameObject;
                    //更新文本，  跳转下一个物体
                    m_NextEquationText.text = "恭喜你答对了!";
                    // The hit object goes to RunToNextEquation so its hidden meshes can be
                    // restored, and IsShoot stays false until RunToNextEquation.RandomEquation
                    // sets it back.
                    NextEquationAnim.SetTrigger("Next");
                    IsShoot = false;
                }
            }
            //打错了
            else
            {
                
                AudioSource.PlayClipAtPoint(_audioclip[0], Camera.main.transform.position);
                ReciveBluetooth.Instance.Hit();
                //播放摇摆动画
                raycastHit.collider.gameObject.GetComponent<NumberLook>().PlayTween();
                print("打错了！" + int.Parse(raycastHit.collider.gameObject.name));
                //增加错误个数
                m_NumOfErrorAnswers++;
                m_ErrorAnswers.text = m_NumOfErrorAnswers.ToString();
                m_ErrorDTA[0].DORestart();
                m_ErrorDTA[1].DORestart();

                m_NumOfTotalAnswers++;
                if (m_NumOfTotalAnswers >= 10)
                {
                    print("游戏结束");
                    m_TotalAnswers.text = (m_NumOfCorrectAnswers * 10).ToString();
                    m_TotalText.SetTrigger("GameOver");
                    AudioSource.PlayClipAtPoint(_audioclip[2], Camera.main.transform.position);
                    Panel.SetActive(false);
                    GameOver = true;
                }
                else
                {
                    RunToNextEquation.RTNE.ReMeshObj = raycastHit.collider.gameObject;
                    // The message reveals c before the next equation replaces it.
                    m_NextEquationText.text = "很遗憾! 正确答案是: " + c;
                    NextEquationAnim.SetTrigger("Next");
                    IsShoot = false;
                }
            }

        }
    }

    #region 重新游戏
    /// <summary>
    /// 重新游戏
    /// </summary>
    public void RePlayGame()
    {
        // Records the current game scene as the one needing a reload, then loads build index 1.
        GlobalInit.Instance.NeedRelodScene = GlobalInit.Instance.CurrGameScene;
        SceneManager.LoadScene(1);
    }

    /// <summary>
    /// 退出游戏
    /// </summary>
    public void QuitGame()
    {
        // Saves through ReciveBluetooth before loading build index 1.
        ReciveBluetooth.Instance.SaveGame();
        SceneManager.LoadScene(1);
    }
    #endregion
}
