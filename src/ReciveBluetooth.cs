/*
 * Receives controller messages as strings through eee and turns them into actions for whichever
 * game gameType names. Every message first goes to OnGetInput subscribers. Then "o" or "p"
 * anywhere in it stops stick movement, and a comma marks an "X,Y" stick reading that is mapped to
 * x and y. The exact strings "a", "j", "b", "c", "e" and "h" call the matching action on the
 * current game's static controller. Update moves obj1 by x and y within a clamped square and makes
 * obj follow it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using System.Runtime.InteropServices;

/// <summary>
/// 主要用来接收所有蓝牙设备的信息 以及根据不一样的游戏类型和传递的不一样的数据进行解析 调用不一样游戏不一样方法 
/// </summary>
public class ReciveBluetooth : MonoBehaviour
{
    /// <summary>
    /// 游戏类型
    /// </summary>
    public enum GAMETYPE
    {
        魔兽追猎, 太空守卫, 水果作战, 鱼, 狙击, 坦克, 丧尸, 塔防, 海报, 战地 ,侏罗纪,数字游戏
    }

    /// <summary>
    /// UI组件
    /// </summary>
    public UILabel text;

    /// <summary>
    /// 魔兽游戏摇杆移动数据
    /// </summary>
    public Transform obj;
    public Transform obj1;

    /// <summary>
    /// Selects which game's controllers eee calls. It has to match the running scene, because each
    /// branch uses that game's static instance directly.
    /// </summary>
    public GAMETYPE gameType = GAMETYPE.魔兽追猎;
    public bool isShoot = false;
    public static ReciveBluetooth Instance;
    /// <summary>
    /// X and Y hold the raw stick reading; x and y hold the mapped offset that Update applies to
    /// obj1.
    /// </summary>
    private float X;
    private float Y;
    private float x;
    private float y;
    /// <summary>
    /// Set by a stick reading and cleared by a message containing o or p; while it is false, Update
    /// recenters obj1.
    /// </summary>
    private bool isMove=false;
    public string GameID;

    /// <summary>
    /// 接收到蓝牙数据事件
    /// </summary>
    public event Action<string> OnGetInput;

    void Awake()
    {
        // The static reference points at the most recently awakened instance.
        Instance = this;
    }

    void Start()
    {
        //防止移动设备自动休眠
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

    /// <summary>
    /// 只供 船锚图标 控制游戏的时候使用调用安卓静态方法控制界面 让其移动
    /// </summary>
    public void Hit()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        // Calls the host activity's Move method with the argument s1.
        jo.Call("Move","s1");//调用方法，
    }

    public void SaveGame()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        // Calls the host activity's unitySetEnterOrExit with "1".
        jo.Call("unitySetEnterOrExit","1");//调用方法，
    }

    private string tempDate = string.Empty;

    private string tempDate1 = string.Empty;

    public void eee(string _data)
    {
        // The checks below are separate ifs, so one message can match more than one. The o/p and
        // comma checks look for substrings, while the button checks need the whole string to
        // match.
        if (OnGetInput != null)
        { 
            OnGetInput(_data);
        }

        if (_data.Contains("o") || _data.Contains("p"))
        {
            // For 坦克 this also calls TankMoveController.ReV before movement stops.
            if (gameType == GAMETYPE.坦克)
            {
                TankMoveController.Instance.ReV();
            }

            isMove = false;
        }
        // The stop check runs first, so a message holding both o or p and a comma ends with isMove
        // true.
        if (_data.Contains(","))
        {
            {
                // Both halves have to parse as floats, or float.Parse throws and no later check in
                // this call runs.
                X = float.Parse(_data.Split(',')[0]);
                Y = float.Parse(_data.Split(',')[1]);
                // X is flipped around the centre 511.5: 0 maps to x 2, 255.75 to 1, 511.5 to 0 and
                // 1023 to -2.
                if (X <= 511.5f)
                {
                    var tempValue = X / 511.5f;
                    x = 2 - 2 * tempValue;
                    
                }
                else
                {
                    var tempValue = (X - 511.5f) / 511.5f;
                    x = -(2 * tempValue);
                }

                // Y is not flipped: 0 maps to y -2, 511.5 to 0 and 1023 to 2. For 坦克 the lower
                // half calls back and the upper half Foward, so the exact centre counts as back.
                if (Y <= 511.5f)
                {
                    var tempValue = Y/511.5f;
                    y = -(2-2*tempValue);
                    if (gameType == GAMETYPE.坦克)
                    {
                        TankMoveController.Instance.back();
                    }
                }
                else
                {
                    var tempValue = (Y-511.5f)/511.5f;
                    y = 2*tempValue;
                    if (gameType == GAMETYPE.坦克)
                    {
                        TankMoveController.Instance.Foward();
                    }
                }
                isMove = true;
            }
        }

		// a triggers the current game's attack action; 坦克, 狙击 and 战地 choose the call by gun type.
		if (_data == "a")
        {
            if (gameType == GAMETYPE.太空守卫)
            {
                PlayerCtrl.Instance.Attack();
            }
            else if (gameType == GAMETYPE.魔兽追猎)
            {
                MsManager.msManager.Attack();
            }
            else if (gameType == GAMETYPE.水果作战)
            {
                EndlessUi.us.Shexian();
            }
            else if (gameType == GAMETYPE.丧尸)
            {
                MsManager.msManager.Attack();
            }
            else if (gameType == GAMETYPE.坦克)
            {
                //坦克射击
                if (ArGameZombie.Player.gun_type == ArGameZombie.GUN_TYPE.smallgun)
                {
                    // With smallgun, 坦克 fires once per message. With other guns, isShoot stays
                    // true until a j message clears it.
                    ArGameZombie.Player.Shoot();
                }
                else
                {
                    ArGameZombie.Player.isShoot = true;
                }
            }
            else if (gameType == GAMETYPE.狙击)
            {
                //狙击游戏射击
                if (PlayerController.m_PlayerController.gun_type == PlayerController.GUN_TYPE.smallgun)
                {
                    // 狙击 uses SnipeGunShoot for smallgun and Attack otherwise; 战地 below does the
                    // reverse.
                    PlayerController.m_PlayerController.SnipeGunShoot();
                }
                else
                {
                    PlayerController.m_PlayerController.Attack();
                }
            }
            else if (gameType == GAMETYPE.鱼)
            {
                PlayerCtrl.Instance.Attack();
            }
            else if (gameType == GAMETYPE.塔防)
            {
                DefensiveTowerGameManager.us.Shoot();
            }
            else if (gameType == GAMETYPE.海报)
            {
                HbController.Instance.isShoot = true;
            }
            else if (gameType == GAMETYPE.战地)
            {
                //狙击游戏射击
                if (PlayerController.m_PlayerController.gun_type == PlayerController.GUN_TYPE.smallgun)
                {
                    PlayerController.m_PlayerController.Attack();
                }
                else
                {
                    PlayerController.m_PlayerController.SnipeGunShoot();
                }
            }
            else if (gameType == GAMETYPE.侏罗纪)
            {
                JUR_PlayerCtrl.Instance.Attack();
            }
            else if (gameType == ReciveBluetooth.GAMETYPE.数字游戏)
            {
                // 数字游戏 reacts only to a, which calls OnClickTargetNumber.
                EquationNum.equationNum.OnClickTargetNumber();
            }
        }

        // j ends a held action: it clears isShoot for 坦克 with other guns and for 海报. It calls
        // Attack again for 魔兽追猎 and 丧尸 and HoldUp for 水果作战, and it does nothing for the other
        // games.
        if (_data == "j")
        {
            if (gameType == GAMETYPE.太空守卫)
            {
            }
            else if (gameType == GAMETYPE.魔兽追猎)
            {
                MsManager.msManager.Attack();
            }
            else if (gameType == GAMETYPE.水果作战)
            {
                EndlessUi.us.HoldUp();
            }
            else if (gameType == GAMETYPE.丧尸)
            {
                MsManager.msManager.Attack();
            }
            else if (gameType == GAMETYPE.坦克)
            {
                //坦克停止射击
                if (ArGameZombie.Player.gun_type == ArGameZombie.GUN_TYPE.smallgun)
                {

                }
                else
                {
                    ArGameZombie.Player.isShoot = false;
                }
            }
            else if (gameType == GAMETYPE.狙击)
            {
            }
            else if (gameType == GAMETYPE.鱼)
            {
                
            }
            else if (gameType == GAMETYPE.塔防)
            {
            }
            else if (gameType == GAMETYPE.海报)
            {
                HbController.Instance.isShoot = false;
            }
            else if (gameType == GAMETYPE.战地)
            {
            }
            else if (gameType == GAMETYPE.侏罗纪)
            {
            }
        }

        // b calls each game's second action, such as Cock, Record, Loaded, ShootOpen or
        // ChangBullet; 坦克 has none.
        if (_data == "b")
        {
            if (gameType == GAMETYPE.太空守卫)
            {
                PlayerCtrl.Instance.Cock();
            }
            else if (gameType == GAMETYPE.魔兽追猎)
            {
                MsManager.msManager.Record();
            }
            else if (gameType == GAMETYPE.水果作战)
            {
                EndlessFruitChang.us.Loaded();
            }
            else if (gameType == GAMETYPE.丧尸)
            {
                MsManager.msManager.Record();
            }
            else if (gameType == GAMETYPE.坦克)
            {
            }
            else if (gameType == GAMETYPE.狙击)
            {
                PlayerController.m_PlayerController.ShootOpen();
            }
            else if (gameType == GAMETYPE.鱼)
            {
                PlayerCtrl.Instance.Cock();
            }
            else if (gameType == GAMETYPE.塔防)
            {
                DefensiveTowerGameManager.us.ChangBullet();
            }
            else if (gameType == GAMETYPE.海报)
            {
                HbController.Instance.Record();
            }
            else if (gameType == GAMETYPE.战地)
            {
                PlayerController.m_PlayerController.ShootOpen();
            }
            else if (gameType == GAMETYPE.侏罗纪)
            {
                JUR_PlayerCtrl.Instance.Record();
            }
        }
        // c changes weapon in most games; 塔防 calls FireTower instead, and 水果作战 does nothing.
        if (_data == "c")
        {
            if (gameType == GAMETYPE.太空守卫)
            {
                PlayerCtrl.Instance.SwitchGun();
            }
            else if (gameType == GAMETYPE.魔兽追猎)
            {
                MsManager.msManager.ChangeGun();
            }
            else if (gameType == GAMETYPE.水果作战)
            {

            }
            else if (gameType == GAMETYPE.丧尸)
            {
                MsManager.msManager.ChangeGun();
            }
            else if (gameType == GAMETYPE.坦克)
            {
                ArGameZombie.Player.ChangeGun();
            }
            else if (gameType == GAMETYPE.狙击)
            {
                PlayerController.m_PlayerController.ChangeGun();
            }
            else if (gameType == GAMETYPE.鱼)
            {
                PlayerCtrl.Instance.SwitchGun();
            }
            else if (gameType == GAMETYPE.塔防)
            {
                DefensiveTowerGameManager.us.FireTower();
            }
            else if (gameType == GAMETYPE.海报)
            {

                HbController.Instance.ChangeGun();
            }
            else if (gameType == GAMETYPE.战地)
            {
                PlayerController.m_PlayerController.ChangeGun();
            }
            else if (gameType == GAMETYPE.侏罗纪)
            {
                JUR_PlayerCtrl.Instance.ChangeGun(false);
            }
        }

        // e and h are treated alike and mostly restore health; 太空守卫 calls OpenShield and 塔防 calls
        // ElectricTower instead.
        if (_data == "e" || _data == "h")
        {
            if (gameType == GAMETYPE.太空守卫)
            {
                PlayerCtrl.Instance.OpenShield();
            }
            else if (gameType == GAMETYPE.魔兽追猎)
            {
                MsManager.msManager.ReHP();
            }
            else if (gameType == GAMETYPE.水果作战)
            {
              
            }
            else if (gameType == GAMETYPE.丧尸)
            {
                MsManager.msManager.ReHP();
            }
            else if (gameType == GAMETYPE.坦克)
            {
                ArGameZombie.Player.ReHP();
            }
            else if (gameType == GAMETYPE.狙击)
            {
                PlayerController.m_PlayerController.ReHP();
            }
            else if (gameType == GAMETYPE.鱼)
            {
                PlayerCtrl.Instance.AddHP();
            }
            else if (gameType == GAMETYPE.塔防)
            {
                DefensiveTowerGameManager.us.ElectricTower();
            }
            else if (gameType == GAMETYPE.海报)
            {
                HbController.Instance.ReHP();
            }
            else if (gameType == GAMETYPE.战地)
            {
                PlayerController.m_PlayerController.ReHP();
            }
            else if (gameType == GAMETYPE.侏罗纪)
            {
                JUR_PlayerCtrl.Instance.ReHP();
            }
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.K))
        {
            // The K key feeds a b message, so the b actions can be tried without a controller.
            eee("b");
        }
        // Without both transforms there is nothing for the stick to move.
        if(obj==null||obj1==null)
        {
            return;
        }
        if (isMove)
        {
            // obj1 is placed at (x, y) at depth 11, and each axis is then clamped to -1.5..1.5, so
            // a mapped value of 2 ends at 1.5. obj then copies obj1's world position.
            obj1.localPosition = new Vector3(x, y, 11);
            if (obj1.localPosition.y < -1.5f)
            {
                obj1.localPosition = new Vector3(obj1.localPosition.x, -1.5f, 11);
            }
            else if (obj1.localPosition.y > 1.5f)
            {
                obj1.localPosition = new Vector3(obj1.localPosition.x, 1.5f, 11);
            }
            if (obj1.localPosition.x < -1.5f)
            {
                obj1.localPosition = new Vector3(-1.5f, obj1.localPosition.y, 11);
            }
            else if (obj1.localPosition.x > 1.5f)
            {
                obj1.localPosition = new Vector3(1.5f, obj1.localPosition.y, 11);
            }
            obj.position = obj1.position;
        }
        else
        {
            // With no stick input obj1 returns to its parent's centre at depth 11, and obj
            // follows.
            obj1.localPosition = new Vector3(0, 0, 11);
            obj.position = obj1.position;
        }
    }

    /// <summary>
    /// __Internal binds these declarations to native functions linked into the player build.
    /// </summary>
    [DllImport("__Internal", EntryPoint = "_Send")]
    private static extern void _Send(string _d);

    [DllImport("__Internal", EntryPoint = "unitySetEnterOrExit")]
    private static extern void unitySetEnterOrExit(string _value);

}
