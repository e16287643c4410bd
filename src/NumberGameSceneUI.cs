/*
 * Wires four buttons to a pause panel. Pause opens it, while Resume and Close hide it;
 * Time.timeScale is 0 while the panel is open and 1 otherwise, so scaled-time gameplay freezes.
 * Exit restores timeScale, saves through ReciveBluetooth and loads build index 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// 数字游戏UI类
/// </summary>
public class NumberGameSceneUI : MonoBehaviour {

    #region Variables
    [SerializeField]
    private GameObject m_PanelPause;

    [SerializeField]
    private Button m_BtnPause;

    [SerializeField]
    private Button m_BtnResume;

    [SerializeField]
    private Button m_BtnExit;

    /// <summary>
    /// 关闭按钮
    /// </summary>
    [SerializeField]
    private Button m_BtnClose;
    #endregion

    #region UnityMethods
    void Start () {
        m_BtnPause.onClick.AddListener(OnBtnPause);
        m_BtnResume.onClick.AddListener(OnBtnResume);
        m_BtnExit.onClick.AddListener(OnBtnExit);
        m_BtnClose.onClick.AddListener(OnBtnClose);

        // Starting hidden also resets timeScale to 1 in case an earlier scene left it at 0.
        SetPanelPauseActive(false);
    }
    #endregion

    #region BtnCallback
    private void OnBtnClose()
    {
        SetPanelPauseActive(false);
    }
    /// <summary>
    /// 退出游戏按钮点击时调用
    /// </summary>
    private void OnBtnExit()
    {
        // Time.timeScale is global and survives scene loads, so it is reset here to keep the next
        // scene from starting frozen.
        Time.timeScale = 1;

        ReciveBluetooth.Instance.SaveGame();
        SceneManager.LoadScene(1);
    }

    /// <summary>
    /// 恢复游戏按钮点击时调用
    /// </summary>
    private void OnBtnResume()
    {
        SetPanelPauseActive(false);
    }

    /// <summary>
    /// 暂停游戏按钮点击时调用
    /// </summary>
    private void OnBtnPause()
    {
        SetPanelPauseActive(true);
    }
    #endregion

    #region Methods
    /// <summary>
    /// 设置暂停面板激活状态
    /// </summary>
    /// <param name="value"></param>
    private void SetPanelPauseActive(bool value)
    {
        Time.timeScale = value ? 0 : 1;
        m_PanelPause.SetActive(value);
    }
    #endregion
}
