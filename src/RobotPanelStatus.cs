/*
 * Control panel for one robot, found by uid through App.Instance. Init must be called first,
 * because Start is empty: it binds the robot, finds the child controls, wires the click handlers
 * and hides or moves buttons by m_tid. Every frame DoUpdate copies the robot's connection state.
 * While logged in and connected, it sets which buttons can be clicked and redraws the Shoot and
 * UWB module online indicators. The Reset, Find, Kick and Kill buttons send GM orders through
 * Utility.JudgeSendGMOrder with robotID, and each one checks login and connection again at click
 * time. A module kick-off button swaps itself for a Cancel/Confirm pair, and Confirm sends a
 * "-modulewarning" order.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Utility;
using static User;

public class RobotPanelStatus : MonoBehaviour
{
    private Button ResetRobot;
    private Button FindRobot;
    private Button KickRobot;
    private Button ServerKillRobot;

    private TextMeshProUGUI ResetText;
    private TextMeshProUGUI FindText;
    private TextMeshProUGUI KickText;
    private TextMeshProUGUI ServerKillText;
    private GameObject ShootObj;
    private GameObject UWBObj;

    private Button ShootKickOff;
    private Button UWBKickOff;
    private Image ShootOnlineStatus;
    private Image UWBOnlineStatus;
    private TextMeshProUGUI ShootOnlineStatusText;
    private TextMeshProUGUI UWBOnlineStatusText;
    private GameObject ShootOnlineIncorrect;
    private GameObject UWBOnlineIncorrect;

    private Button ShootCancel;
    private Button ShootConfirm;
    private Button UWBCancel;
    private Button UWBConfirm;

    /// <summary>
    /// Both colours are set in Init and used in UpdateKickoffModule for the online and offline
    /// text.
    /// </summary>
    private Color green_color;
    private Color red_color;
    /// <summary>
    /// Cached copy of robot.m_data.m_status.connState, refreshed each frame by UpdateData. The
    /// click handlers test this copy, not the robot directly.
    /// </summary>
    private bool m_connState;

    private int robotID;
    private User robot;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        DoUpdate();
    }

    /// <summary>
    /// The int id is cast to ulong for the lookup. The layout changes below are one-off, so a robot
    /// whose m_tid later changes keeps the layout chosen here.
    /// </summary>
    public void Init(int robotid)
    {
        robotID = robotid;
        robot = App.Instance.FindUser_ByUID((ulong)robotID);
        m_connState = robot.m_data.m_status.connState;
        InitGameObject();
        // For m_tid 5, only the Find button and its label are hidden, and the other buttons keep
        // their positions.
        if (robot.m_data.m_tid == 5) //哨兵
        {
            FindRobot.gameObject.SetActive(false);
            FindText.gameObject.SetActive(false);
        }
        else if (robot.m_data.m_tid == 6 || robot.m_data.m_tid == 7) //地面哨兵 空地开火车站用openguard
        {
            ResetRobot.gameObject.SetActive(false);
            ResetText.gameObject.SetActive(false);
            FindRobot.gameObject.SetActive(false);
            FindText.gameObject.SetActive(false);
            // For m_tid 6 or 7, only Kick and Kill are left. They move to the row freed by Reset
            // and Find: buttons at y = -63, labels at y = -111, in columns x = 20 and x = 232.
            KickRobot.GetComponent<RectTransform>().anchoredPosition = new Vector2(20f, -63f);
            KickText.GetComponent<RectTransform>().anchoredPosition = new Vector2(20f, -111f);
            ServerKillRobot.GetComponent<RectTransform>().anchoredPosition = new Vector2(232f, -63f);
            ServerKillText.GetComponent<RectTransform>().anchoredPosition = new Vector2(232f, -111f);
        }

        // The two colours are built in different ways. The first divides by 255 into floats. The
        // second uses Color32 bytes, so 240 becomes about 0.94 when converted to Color.
        green_color = new Color(70 / 255f, 202 / 255f, 123 / 255f);
        red_color = new Color32(240, 58, 48, 255);
    }

    /// <summary>
    /// Called only from Init. It adds listeners each time it runs, so each call registers every
    /// handler once more.
    /// </summary>
    private void InitGameObject()
    {
        ResetRobot = this.transform.Find("ResetRobot").GetComponent<Button>();
        FindRobot = this.transform.Find("FindRobot").GetComponent<Button>();
        KickRobot = this.transform.Find("KickRobot").GetComponent<Button>();
        ServerKillRobot = this.transform.Find("ServerKillRobot").GetComponent<Button>();
        ResetText = this.transform.Find("ResetText").GetComponent<TextMeshProUGUI>();
        FindText = this.transform.Find("FindText").GetComponent<TextMeshProUGUI>();
        KickText = this.transform.Find("KickText").GetComponent<TextMeshProUGUI>();
        ServerKillText = this.transform.Find("ServerKillText").GetComponent<TextMeshProUGUI>();

        ResetRobot.onClick.AddListener(OnResetRobot);
        FindRobot.onClick.AddListener(OnFindRobot);
        KickRobot.onClick.AddListener(OnKickRobot);
        ServerKillRobot.onClick.AddListener(OnServerKillRobot);

        ShootObj = this.transform.Find("Shoot").gameObject;
        UWBObj = this.transform.Find("UWB").gameObject;

        ShootKickOff = this.transform.Find("Shoot/ShootKickOff").GetComponent<Button>();
        UWBKickOff = this.transform.Find("UWB/UWBKickOff").GetComponent<Button>();
        ShootOnlineStatus = this.transform.Find("Shoot/ShootOnlineStatus").GetComponent<Image>();
        ShootOnlineStatusText = this.transform.Find("Shoot/ShootOnlineStatus/ShootOnlineStatusText").GetComponent<TextMeshProUGUI>();
        UWBOnlineStatus = this.transform.Find("UWB/UWBOnlineStatus").GetComponent<Image>();
        UWBOnlineStatusText = this.transform.Find("UWB/UWBOnlineStatus/UWBOnlineStatusText").GetComponent<TextMeshProUGUI>();
        ShootOnlineIncorrect = this.transform.Find("Shoot/ShootOnlineIncorrect").gameObject;
        UWBOnlineIncorrect = this.transform.Find("UWB/UWBOnlineIncorrect").gameObject;
        ShootKickOff.onClick.AddListener(OnShootKickOff);
        UWBKickOff.onClick.AddListener(OnUWBKickOff);

        ShootCancel = this.transform.Find("Shoot/ShootCancel").GetComponent<Button>();
        ShootConfirm = this.transform.Find("Shoot/ShootConfirm").GetComponent<Button>();
        ShootCancel.onClick.AddListener(OnShootKickOffCancel);
        ShootConfirm.onClick.AddListener(OnShootKickOffConfirm);
        UWBCancel = this.transform.Find("UWB/UWBCancel").GetComponent<Button>();
        UWBConfirm = this.transform.Find("UWB/UWBConfirm").GetComponent<Button>();
        UWBCancel.onClick.AddListener(OnUWBKickOffCancel);
        UWBConfirm.onClick.AddListener(OnUWBKickOffConfirm);
    }

    /// <summary>
    /// Until Init runs, robot is null and m_connState is false, so nothing here touches the
    /// uninitialised fields. m_connState is read every frame, so a robot that reconnects is drawn
    /// again. When logged out or disconnected, the last drawn state stays on screen.
    /// </summary>
    private void DoUpdate()
    {
        // UpdateData runs whether or not the user is logged in, so m_connState stays current for
        // the click-handler checks below.
        if (robot != null) UpdateData();
        if (App.Instance.app_login_time > 0 && m_connState)
        {
            UpdateButtonStatus();
            UpdateKickoffModule();
        }
    }

    private void UpdateData()
    {
        m_connState = robot.m_data.m_status.connState;
    }

    private void UpdateButtonStatus()
    {
        // In the Result stage, Reset and Kick are always disabled. Kill stays enabled except in
        // the single case checked below.
        if (App.Instance.progress == (int)GameStage.Result)
        {
            ResetRobot.interactable = false;
            KickRobot.interactable = false;
            RobotStatus status = robot.m_data.m_status;
            // A robot with survivalState false and deathSubState 10 gets Kill disabled and its
            // label set to white at half alpha. OnServerKillRobot makes the same check before
            // sending.
            if (status.survivalState == false && status.deathSubState == 10)
            {
                ServerKillRobot.interactable = false;
                ServerKillRobot.GetComponentInChildren<TMP_Text>().color = new Color(1f, 1f, 1f, 0.5f);//白半透明
            }
            else
            {
                ServerKillRobot.interactable = true;
                ServerKillRobot.GetComponentInChildren<TMP_Text>().color = new Color(1f, 1f, 1f, 1f);
            }
        }
        else
        {
            // Outside Result, all three stay enabled and the Kill label goes back to full white.
            // Find's interactable state is never changed here.
            ServerKillRobot.interactable = true;
            ServerKillRobot.GetComponentInChildren<TMP_Text>().color = new Color(1f, 1f, 1f, 1f);
            ResetRobot.interactable = true;
            KickRobot.interactable = true;
        }
    }

    /// <summary>
    /// This redraws the module online dots and warning markers every frame. A status of 2 or 3
    /// disables kick-off and hides any open Cancel/Confirm pair, which drops a pending
    /// confirmation and shows the disabled kick-off button again.
    /// </summary>
    private void UpdateKickoffModule()
    {
        //踢模式
        if (robot.m_data.m_module.uwb)
        {
            // The online dot and text follow the uwb flag alone. They are refreshed even while
            // UWBObj is hidden below.
            UWBOnlineStatus.sprite = SpriteManager.Get("ServerUI_RobotPanelGreen");
            UWBOnlineStatusText.text = "在线";
            UWBOnlineStatusText.color = green_color;
        }
        else
        {
            UWBOnlineStatus.sprite = SpriteManager.Get("ServerUI_RobotPanelRed");
            UWBOnlineStatusText.text = "离线";
            UWBOnlineStatusText.color = red_color;
        }

        // Status 2 or 3 marks the module with the warning object. Any other value clears the
        // marker and enables kick-off again.
        if (robot.m_data.m_module.uwbStatus == 2 ||                                 //硬件状态比对错误,直接进入
            robot.m_data.m_module.uwbStatus == 3)                                  //硬件状态比对正常,与代码不符
        {
            if (!UWBOnlineIncorrect.activeSelf)
            {
                UWBOnlineIncorrect.SetActive(true);
            }
            UWBKickOff.interactable = false;
            // These guards restore the disabled kick-off button and close an open confirm pair
            // even when the user opened it before the status changed.
            if (!UWBKickOff.gameObject.activeSelf) UWBKickOff.gameObject.SetActive(true);
            if (UWBCancel.gameObject.activeSelf) UWBCancel.gameObject.SetActive(false);
            if (UWBConfirm.gameObject.activeSelf) UWBConfirm.gameObject.SetActive(false);
        }
        else
        {
            UWBKickOff.interactable = true;
            if (UWBOnlineIncorrect.activeSelf)
            {
                UWBOnlineIncorrect.SetActive(false);
            }
        }

        // The Shoot group is shown only for m_tid 1, 2, 4 and 5, matching the two branches below
        // that fill it. For other types its indicators are not updated.
        if (robot.m_data.m_tid == 2 || robot.m_data.m_tid == 1 || robot.m_data.m_tid == 4 || robot.m_data.m_tid == 5)
        {
            if (!ShootObj.activeSelf)
            {
                ShootObj.SetActive(true);
            }
        }
        else if (ShootObj.activeSelf)
        {
            ShootObj.SetActive(false);
        }

        // The UWB group is shown only when uwbNum is non-zero, and it does not depend on m_tid.
        if (robot.m_data.m_module.uwbNum != 0)//UAV例外
        {
            if (!UWBObj.activeSelf)
            {
                UWBObj.SetActive(true);
            }
        }
        else if (UWBObj.activeSelf)
        {
            UWBObj.SetActive(false);
        }

        // m_tid 2 reads the bigshooterDetect fields. m_tid 1, 4 and 5 read smallshooterDetect0
        // instead. Both branches set the same Shoot widgets.
        if (robot.m_data.m_tid == 2)
        {
            if (robot.m_data.m_module.bigshooterDetect)
            {
                ShootOnlineStatus.sprite = SpriteManager.Get("ServerUI_RobotPanelGreen");
                ShootOnlineStatusText.text = "在线";
                ShootOnlineStatusText.color = green_color;
            }
            else
            {
                ShootOnlineStatus.sprite = SpriteManager.Get("ServerUI_RobotPanelRed");
                ShootOnlineStatusText.text = "离线";
                ShootOnlineStatusText.color = red_color;
            }

            if (robot.m_data.m_module.bigshooterDetectStatus == 2 ||                                 //硬件状态比对错误,直接进入
                robot.m_data.m_module.bigshooterDetectStatus == 3)                                  //硬件状态比对正常,与代码不符
            {
                if (!ShootOnlineIncorrect.activeSelf)
                {
                    ShootOnlineIncorrect.SetActive(true);
                }
                ShootKickOff.interactable = false;
                if (!ShootKickOff.gameObject.activeSelf) ShootKickOff.gameObject.SetActive(true);
                if (ShootCancel.gameObject.activeSelf) ShootCancel.gameObject.SetActive(false);
                if (ShootConfirm.gameObject.activeSelf) ShootConfirm.gameObject.SetActive(false);
            }
            else
            {
                ShootKickOff.interactable = true;
                if (ShootOnlineIncorrect.activeSelf)
                {
                    ShootOnlineIncorrect.SetActive(false);
                }
            }
        }
        else if (robot.m_data.m_tid == 1 || robot.m_data.m_tid == 4 || robot.m_data.m_tid == 5) //UAV
        {
            if (robot.m_data.m_module.smallshooterDetect0)
            {
                ShootOnlineStatus.sprite = SpriteManager.Get("ServerUI_RobotPanelGreen");
                ShootOnlineStatusText.text = "在线";
                ShootOnlineStatusText.color = green_color;
            }
            else
            {
                ShootOnlineStatus.sprite = SpriteManager.Get("ServerUI_RobotPanelRed");
                ShootOnlineStatusText.text = "离线";
                ShootOnlineStatusText.color = red_color;
            }

            if (robot.m_data.m_module.smallshooterDetect0Status == 2 ||                                 //硬件状态比对错误,直接进入
                robot.m_data.m_module.smallshooterDetect0Status == 3)                                  //硬件状态比对正常,与代码不符
            {
                if (!ShootOnlineIncorrect.activeSelf)
                {
                    ShootOnlineIncorrect.SetActive(true);
                }
                // The same status 2 or 3 rule as the UWB block applies, here driven by
                // smallshooterDetect0Status.
                ShootKickOff.interactable = false;
                if (!ShootKickOff.gameObject.activeSelf) ShootKickOff.gameObject.SetActive(true);
                if (ShootCancel.gameObject.activeSelf) ShootCancel.gameObject.SetActive(false);
                if (ShootConfirm.gameObject.activeSelf) ShootConfirm.gameObject.SetActive(false);
            }
            else
            {
                ShootKickOff.interactable = true;
                if (ShootOnlineIncorrect.activeSelf)
                {
                    ShootOnlineIncorrect.SetActive(false);
                }
            }
        }
    }

    private void OnResetRobot()
    {
        // The button can still be clicked while logged out or disconnected, because DoUpdate stops
        // refreshing interactable then, so each handler checks again.
        if (App.Instance.app_login_time <= 0 || !m_connState) return;
        Utility.JudgeSendGMOrder("-reset {0}", robotID);
    }

    private void OnFindRobot()
    {
        if (App.Instance.app_login_time <= 0 || !m_connState) return;
        Utility.JudgeSendGMOrder("-find {0}", robotID);
    }

    private void OnKickRobot()
    {
        if (App.Instance.app_login_time <= 0 || !m_connState) return;
        Utility.JudgeSendGMOrder("-kick {0}", robotID);
    }

    private void OnServerKillRobot()
    {
        if (App.Instance.app_login_time <= 0 || !m_connState) return;
        // Repeats the Result-stage check from UpdateButtonStatus, so no kill order is sent for a
        // robot in that state even if the button is reached.
        if (App.Instance.progress == (int)GameStage.Result && robot.m_data.m_status.survivalState == false && robot.m_data.m_status.deathSubState == 10)
            return;
        Utility.JudgeSendGMOrder("-kill {0}", robotID);
    }

    //踢复活
    private void OnShootKickOff()
    {
        // The first click only swaps the kick-off button for Cancel and Confirm. Nothing is sent
        // until Confirm.
        ShootKickOff.gameObject.SetActive(false);
        ShootCancel.gameObject.SetActive(true);
        ShootConfirm.gameObject.SetActive(true);
    }

    private void OnUWBKickOff()
    {
        UWBKickOff.gameObject.SetActive(false);
        UWBCancel.gameObject.SetActive(true);
        UWBConfirm.gameObject.SetActive(true);
    }

    private void OnShootKickOffCancel()
    {
        ShootKickOff.gameObject.SetActive(true);
        ShootCancel.gameObject.SetActive(false);
        ShootConfirm.gameObject.SetActive(false);
    }

    private void OnShootKickOffConfirm()
    {
        if (App.Instance.app_login_time <= 0 || !m_connState) return;
        // The Shoot module sends code 3 with robotID; the UWB confirm sends 14. After sending, the
        // group returns to its single kick-off button.
        Utility.JudgeSendGMOrder("-modulewarning {0} 3", robotID);
        ShootKickOff.gameObject.SetActive(true);
        ShootCancel.gameObject.SetActive(false);
        ShootConfirm.gameObject.SetActive(false);
    }

    private void OnUWBKickOffCancel()
    {
        UWBKickOff.gameObject.SetActive(true);
        UWBCancel.gameObject.SetActive(false);
        UWBConfirm.gameObject.SetActive(false);
    }

    private void OnUWBKickOffConfirm()
    {
        // When logged out or disconnected, the early return leaves the Cancel/Confirm pair on
        // screen.
        if (App.Instance.app_login_time <= 0 || !m_connState) return;
        Utility.JudgeSendGMOrder("-modulewarning {0} 14", robotID);
        UWBKickOff.gameObject.SetActive(true);
        UWBCancel.gameObject.SetActive(false);
        UWBConfirm.gameObject.SetActive(false);
    }
}
