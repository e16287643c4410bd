/*
 * Loads game scenes from asset bundles on local storage and calls the Android host activity when a
 * game is entered or left. On start it hands in any pending score. It then either reloads the
 * scene named in GlobalInit.NeedRelodScene, or asks the host which game to open and tells it ready
 * or exit. EnterGame and playGame both run loading, which loads the scene bundle from the
 * directory the host reports, loads the scene of the same name and records it in
 * GlobalInit.CurrGameScene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// 主要是用来Load场景， 以及进行场景间的切换
/// </summary>
public class LoadGameManager : MonoBehaviour
{
    public static LoadGameManager lgm;

    public UIPanel[] uiPanel;

    private AsyncOperation async;

    private int progress;
    

    public GameObject loadUI;



    public List<string> loadingGameList = new List<string>();

    public UITexture us;
    public UITexture[] usList;
    public Texture2D[] allLogo;

    string turnGameID;

    public UITexture textureIcon;
    private int index;
    private float timer;

    /// <summary>
    /// 安卓发送当前游戏id给unity 主要是区分跳转哪个游戏 进入还是退出
    /// </summary>
    /// <param name="_value">安卓发送数据类型 ： 游戏Id+","+枪类型</param>
    public void SendEnterOrExit(string _value)
    {
        // Expects "gameId,gunType": "0,2" sets turnGameID to "0" and stores "2" under gunType.
        // Input without a comma throws on the second index.
        turnGameID = _value.Split(',')[0];
        PlayerPrefs.SetString("gunType", _value.Split(',')[1]);
    }

    

    IEnumerator Start()
    {
        loadUI.SetActive(false);

        lgm = this;

        if(GlobalInit.Instance.LastGameScore > 0)
        {
            SubmitGameScore(GlobalInit.Instance.LastGameScore);
            GlobalInit.Instance.LastGameScore = 0;
        }

        GlobalInit.Instance.CurrGameScene = GameType.None;

        if(GlobalInit.Instance.NeedRelodScene != GameType.None)
        {
            // The scene id is passed as the enum's integer in text because loading parses it back
            // with int.Parse.
            EnterGame(((int)GlobalInit.Instance.NeedRelodScene).ToString());
            GlobalInit.Instance.NeedRelodScene = GameType.None;
            yield break;
        }

        yield return new WaitForSeconds(0.1f);

        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        // turnGameID is only set by SendEnterOrExit. If that hasn't happened within the following
        // 1 s wait, it is still null, which is not "0", so the exit call is sent.
        jo.Call("unityGetEnterOrExit");

        yield return new WaitForSeconds(1.0f);

        if (turnGameID == "0")
        {
            SendAndroidOrIos_Ready();           
        }
        else
        {
            SendAndroidOrIos_Exit();
        }
    }

    void OnDestroy()
    {
        if(m_Bundle != null)
        {
            // Unload(false) releases the bundle but keeps assets already loaded from it.
            m_Bundle.Unload(false);
        }

        m_Request = null;
        m_Bundle = null;
    }

    /// <summary>
    /// 提交游戏分数
    /// </summary>
    /// <param name="score"></param>
    void SubmitGameScore(int score)
    {
        
    }

    //进入游戏
    void SendAndroidOrIos_Ready()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");

        jo.Call("UnitySceneReady");  //告诉安卓可以回去主界面 就是 底部那个UI界面了
    }

    //退出游戏
    void SendAndroidOrIos_Exit()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");

        jo.Call("exitUnity");
    }

    /// <summary>
    /// 选择游戏页面
    /// </summary>
    public void ChooseGame()
    {
        SendAndroidOrIos_Ready();
    }

    public void playGame(string _gameID)
    {
        StartCoroutine(loading(_gameID));
    }

    void Update()
    {
        if (async != null)
        {
            // progress holds the async load as a whole percentage, e.g. 0.9 becomes 90.
            progress = (int)(async.progress * 100);
        }
    }

    /// <summary>
    /// 进入选择的游戏
    /// </summary>
    /// <param name="_sceneID">游戏的编号</param>
    public void EnterGame(string _sceneID)
    {
        StartCoroutine(loading(_sceneID));
    }

    /// <summary>
    /// 进入场景协程
    /// </summary>
    /// <param name="_sceneID">场景ID</param>
    /// <returns></returns>
    IEnumerator loading(string _sceneID)
    {
        loadUI.SetActive(true);

        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        // PathUtil.LocalFileDir has to be set before the bundle is looked up, because
        // DownOrLoadSceneAssetBundle prefixes every path with it.
        PathUtil.LocalFileDir = jo.Call<string>("unityGetPath");

        GameType loadGameType = (GameType)int.Parse(_sceneID);
        // The scene name is the GameType member's name, so member names have to match the scene
        // names inside the bundles.
        string sceneName = loadGameType.ToString();
        // For a member named Abc the relative path is Abc/Scene/Abc.unity3d, which is lowercased
        // to abc/scene/abc.unity3d before use.
        yield return DownOrLoadSceneAssetBundle(string.Format("{0}/Scene/{1}.unity3d", sceneName, sceneName));

        try
        {
            // An exception from LoadSceneAsync is only logged. CurrGameScene is still set, and the
            // coroutine yields whatever async holds.
            async = SceneManager.LoadSceneAsync(sceneName);
        }
        catch (System.Exception e)
        {
            Debug.Log(e);
        }

        GlobalInit.Instance.CurrGameScene = loadGameType;

        yield return async;
    }

    public void SaveGame()
    {
        PlayerPrefs.SetInt("resetGame", 0);
    }

    /// <summary>
    /// 按场景编号进入游戏
    /// </summary>
    public void Fish(int _id)
    {        
        // Loads synchronously by build index rather than by name and skips the bundle step.
        SceneManager.LoadScene(_id);
    }

    AssetBundleCreateRequest m_Request;
    AssetBundle m_Bundle;

    IEnumerator DownOrLoadSceneAssetBundle(string path)
    {
        path = path.ToLower();
        var fullPath = PathUtil.LocalFileDir + path;
        // A missing bundle file is only logged, and loading still goes on to LoadSceneAsync.
        if (!File.Exists(fullPath))
        {
            Debug.Log("跳转场景不存在=" + fullPath);
        }
        else
        {
            // The whole file is read into memory before the bundle is created from it; m_Bundle
            // stays loaded until OnDestroy.
            m_Request = AssetBundle.LoadFromMemoryAsync(IOUtil.GetBuffer(fullPath));
            yield return m_Request;

            m_Bundle = m_Request.assetBundle;
        }
    }
}
