/*
 * Drives one team's tech core tile in the environment device view, and declares the status record,
 * command codes and exception texts used around it. Init must run first: it stores the team, finds
 * the child widgets by name, sets red or blue art and labels, and wires the button and event
 * listeners. Until then teamId stays -1 and Update does nothing. Each frame Update reads
 * App.Instance.techcoreInfo[teamId] and either greys out the tile and hides that team's control
 * panel, or shows the state text and three indicator colours. A left click opens the team's panel
 * on the parent EnvDeviceControlPanel; a right click toggles a popup whose stop button sends an
 * emergency-stop order through Utility.JudgeSendGMOrder.
 */
using UnityEngine;
using System.Collections.Generic;
using System.ComponentModel;
using Newtonsoft.Json;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Events;

/// <summary>
/// Implements IPointerClickHandler because the Button component reacts only to the left button;
/// right clicks are caught in OnPointerClick and routed through rightClick.
/// </summary>
public class EnvTechCore:MonoBehaviour, IPointerClickHandler
{

    /// <summary>
    /// Index into App.Instance.techcoreInfo: 0 selects red and any other value selects blue. It
    /// stays -1 until Init runs, and Update uses that value as its not-ready guard.
    /// </summary>
    private int teamId = -1;

    /// <summary>
    /// Popup toggled by a right click. While it is visible, OnOpenPanel refuses to open the control
    /// panel.
    /// </summary>
    private GameObject RightClickPanel;

    private Image icon; //场地元素图标

    private TextMeshProUGUI Name; //场地元素名称

    /// <summary>
    /// Label inside the popup. Init gives it the same text as Name.
    /// </summary>
    private TextMeshProUGUI EnvName; //场地元素名称

    private TextMeshProUGUI state; // 状态

    private TextMeshProUGUI Putinstatus; //装配阶段状态

    private TextMeshProUGUI MoveStatus; //位置状态

    private TextMeshProUGUI RotateStatus; //自旋状态

    private Button OpenPanel; //打开控制面板

    private Button StopBtn; //急停按钮

    private Button Close; //关闭面板

    /// <summary>
    /// Taken from the parent transform in Init, so this tile must sit directly under the object
    /// carrying EnvDeviceControlPanel, which holds the red and blue panels this tile shows and
    /// hides.
    /// </summary>
    private EnvDeviceControlPanel envDeviceControl; //环境道具控制面板

    /// <summary>
    /// Replaced by a new instance in Init, which adds ButtonRightClick as its listener.
    /// OnPointerClick fires it.
    /// </summary>
    [HideInInspector]
    public UnityEvent rightClick;

    /// <summary>
    /// Indicators turn this green when their matching *_state flag is 1, and use the
    /// semi-transparent white below otherwise.
    /// </summary>
    private Color color_green = new Color(0.534f, 1f, 0.153f, 1f);  // 绿色
    private Color color_normal = new Color(1f, 1f, 1f, 0.698f);  // 灰色

    /// <summary>
    /// Robot id placed in the stop order: 12 for team 0 and 112 for any other team, the same
    /// mapping EnvTechCorePanel uses.
    /// </summary>
    private int TechcoreRobotID = -1;

    /// <summary>
    /// Every Find path below must exist, or the chained GetComponent throws on the null result.
    /// Calling Init a second time attaches the button listeners again, so one click would run its
    /// handler twice.
    /// </summary>
    public void Init(int team_id) 
    {
        teamId = team_id;

        rightClick = new UnityEvent();

        RightClickPanel = transform.Find("RightClickPanel").gameObject;
        state = transform.Find("state").GetComponent<TextMeshProUGUI>();
        Putinstatus = transform.Find("Putin").GetComponent<TextMeshProUGUI>();
        MoveStatus = transform.Find("Move").GetComponent<TextMeshProUGUI>();
        RotateStatus = transform.Find("Rotate").GetComponent<TextMeshProUGUI>();
        Name = transform.Find("name").GetComponent<TextMeshProUGUI>();
        EnvName = RightClickPanel.transform.Find("EnvName").GetComponent<TextMeshProUGUI>();
        icon = transform.Find("icon").GetComponent<Image>();
        // The tile itself is the open button, so a left click anywhere on it calls OnOpenPanel.
        OpenPanel = transform.GetComponent<Button>();
        StopBtn = RightClickPanel.transform.Find("StopBtn").GetComponent<Button>();
        Close = RightClickPanel.transform.Find("Close").GetComponent<Button>();

        icon.sprite = teamId == 0 ? SpriteManager.Get("ServerUI_RedExchangeStation") : SpriteManager.Get("ServerUI_BlueExchangeStation");
        Name.text = teamId == 0 ? "红科技核心" : "蓝科技核心";
        EnvName.text = teamId == 0 ? "红科技核心" : "蓝科技核心";
        TechcoreRobotID = teamId == 0 ? 12 : 112;

        OpenPanel.onClick.AddListener(OnOpenPanel);
        rightClick.AddListener(ButtonRightClick);
        StopBtn.onClick.AddListener(OnStop);
        Close.onClick.AddListener(OnCloseRightPanel);

        // Read last, after the listeners are attached; OnOpenPanel and UpdateOffline both depend
        // on it.
        envDeviceControl = this.transform.parent.GetComponent<EnvDeviceControlPanel>();
    }

    private void Update()
    {
        if (teamId == -1)
            return;

        // Offline means either no login (app_login_time <= 0) or is_online other than 1. The check
        // runs every frame, so the tile follows the server data without needing events.
        if (App.Instance.app_login_time <= 0 || App.Instance.techcoreInfo[teamId].is_online != 1)
        {
            UpdateOffline();
            return;
        }

        UpdateOnline();
    }
    /// <summary>
    /// 更新离线状态
    /// </summary>
    private void UpdateOffline()
    {
        state.gameObject.SetActive(false);
        Putinstatus.gameObject.SetActive(false);
        MoveStatus.gameObject.SetActive(false);
        RotateStatus.gameObject.SetActive(false);
        OpenPanel.interactable = false;
        icon.color = new Color(1f, 1f, 1f, 0.3f);
        Name.gameObject.SetActive(false);
        RightClickPanel.SetActive(false);

        // Also hides this team's control panel, so a panel cannot stay open after its core drops
        // offline.
        if (teamId == 0)
            envDeviceControl.RedTechCorePanel.SetActive(false);
        else
            envDeviceControl.BlueTechCorePanel.SetActive(false);
    }
    /// <summary>
    /// 更新在线状态
    /// </summary>
    private void UpdateOnline()
    {
        // Undoes UpdateOffline's hiding and dimming; it runs every frame, so the values are
        // reassigned even when nothing changed.
        state.gameObject.SetActive(true);
        Name.gameObject.SetActive(true);
        OpenPanel.interactable = true;
        icon.color = Color.white;

        //装配站状态
        if (App.Instance.techcoreInfo[teamId].status == TechCore2026StatusFromServer.Init)
        {
            state.text = "初始态需复位";
        }
        else if (App.Instance.techcoreInfo[teamId].status == TechCore2026StatusFromServer.ClearPoint)
        {
            state.text = "已到清理点";
        }
        else if (App.Instance.techcoreInfo[teamId].status == TechCore2026StatusFromServer.GoClear)
        {
            state.text = "去清理点";
        }
        else if (App.Instance.techcoreInfo[teamId].status == TechCore2026StatusFromServer.ExchangePoint && App.Instance.techcoreInfo[teamId].be_robbed == 1)
        {
            // This be_robbed test must come before the plain ExchangePoint branch. Otherwise a
            // robbed core would show its own techcore_level instead of the fixed enemy level 4
            // text.
            state.text = "敌方4难度装配中";
        }
        else if (App.Instance.techcoreInfo[teamId].status == TechCore2026StatusFromServer.ExchangePoint)
        {
            // techcore_level is a byte printed as a number, so level 3 produces "3" followed by
            // the assembling suffix.
            state.text = App.Instance.techcoreInfo[teamId].techcore_level.ToString() + "难度装配中";
        }
        else if (App.Instance.techcoreInfo[teamId].status == TechCore2026StatusFromServer.GoExchangePoint && App.Instance.techcoreInfo[teamId].be_robbed == 1)
        {
            // Same ordering rule as the ExchangePoint pair above: the robbed case has to be tested
            // first.
            state.text = "去敌方4难度装配点";
        }
        else if (App.Instance.techcoreInfo[teamId].status == TechCore2026StatusFromServer.GoExchangePoint)
        {
            state.text = "去" + App.Instance.techcoreInfo[teamId].techcore_level.ToString() + "难度装配点";
        }
        else if (App.Instance.techcoreInfo[teamId].status == TechCore2026StatusFromServer.ResetPoint)
        {
            state.text = "已到复位点";
        }
        else if (App.Instance.techcoreInfo[teamId].status == TechCore2026StatusFromServer.Resetting)
        {
            state.text = "去复位点";
        }
        else if (App.Instance.techcoreInfo[teamId].status == TechCore2026StatusFromServer.Stop)
        {
            state.text = "急停中";
        }
        else if (App.Instance.techcoreInfo[teamId].status == TechCore2026StatusFromServer.ResetedToOtherSide)
        {
            // ResetedToOtherSide and ResetingToOtherSide reuse the going-to-reset text here,
            // whereas EnvTechCorePanel gives them texts of their own.
            state.text = "去复位点";
        }
        else if (App.Instance.techcoreInfo[teamId].status == TechCore2026StatusFromServer.ResetingToOtherSide)
        {
            state.text = "去复位点";
        }
        else
        {
            // Any status not matched above lands here, including Initing.
            state.text = "状态未知";
        }

        //Putin状态
        if (App.Instance.techcoreInfo[teamId].putin_state == 1)
        {
            // Only the value 1 lights the indicator; 0 or any other value leaves it in the normal
            // colour.
            Putinstatus.color = color_green;
        }
        else {
            Putinstatus.color = color_normal;
        }

        //Move状态
        if (App.Instance.techcoreInfo[teamId].move_state == 1)
        {
            MoveStatus.color = color_green;
        }
        else
        {
            MoveStatus.color = color_normal;
        }

        //Rotate状态
        if (App.Instance.techcoreInfo[teamId].rotate_state == 1)
        {
            RotateStatus.color = color_green;
        }
        else
        {
            RotateStatus.color = color_normal;
        }

        // The indicators are shown again only after their colours are set, so they never flash the
        // previous colour.
        Putinstatus.gameObject.SetActive(true);
        MoveStatus.gameObject.SetActive(true);
        RotateStatus.gameObject.SetActive(true);
    }
    /// <summary>
    /// 打开装配站控制台
    /// </summary>
    private void OnOpenPanel()
    {
        // Same offline test as Update, so the panel does not open for a core that is offline or
        // before login.
        if (App.Instance.app_login_time <= 0 || App.Instance.techcoreInfo[teamId].is_online != 1)
            return;

        // 判断右键弹出界面是否打开
        if (RightClickPanel.activeSelf)
        {
            // A left click while the popup is open does nothing; the popup has to be closed first.
            return;
        }

        // Closes every panel on the parent first, so only this team's panel is visible afterwards.
        envDeviceControl.CloseAllPanel();

        if (teamId == 0)
            envDeviceControl.RedTechCorePanel.SetActive(true);
        else
            envDeviceControl.BlueTechCorePanel.SetActive(true);
    }
    /// <summary>
    /// The EventSystem calls this for every pointer button; only the right button is forwarded
    /// here, while left clicks reach OnOpenPanel through the Button.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        if (eventData.button == PointerEventData.InputButton.Right)
        {
            Debuger.Log(DebugLogEnum.JUDGE, "右键科技核心面板按钮点击");
            rightClick.Invoke();
        }
    }
    /// <summary>
    /// 右键按钮功能
    /// </summary>
    private void ButtonRightClick()
    {
        // When offline, the popup neither opens nor closes; UpdateOffline already keeps it hidden.
        if (App.Instance.app_login_time <= 0 || App.Instance.techcoreInfo[teamId].is_online != 1)
            return;

        // Toggle: a second right click hides the popup again.
        if (RightClickPanel.activeSelf)
        {
            RightClickPanel.SetActive(false);
            return;
        }
        RightClickPanel.SetActive(true);
    }
    /// <summary>
    /// 关闭右键面板
    /// </summary>
    private void OnCloseRightPanel()
    {
        // Hides the popup without any online check, so it can always be dismissed.
        if (RightClickPanel.activeSelf)
        {
            RightClickPanel.SetActive(false);
        }
    }
    /// <summary>
    /// 装配站急停
    /// </summary>
    private void OnStop()
    {
        // Nothing is sent and the popup stays open if the core is offline or the app is not logged
        // in.
        if (App.Instance.app_login_time <= 0 || App.Instance.techcoreInfo[teamId].is_online != 1)
            return;

        // Fills {0} {1} {2} with the robot id, EmergencyStop (5) and parameter 0; for team 1 that
        // is 112, 5, 0.
        Utility.JudgeSendGMOrder("-techcoreadminctrl {0} {1} {2}", TechcoreRobotID, Techcore2026Command.EmergencyStop, 0);

        // The popup is hidden only after the order has been handed to JudgeSendGMOrder.
        RightClickPanel.SetActive(false);
    }
}
/// <summary>
/// Plain status record with public fields and no logic; its field names match those the two UI
/// classes read from App.Instance.techcoreInfo. Byte flags are treated as true only when they equal
/// 1.
/// </summary>
public class TechCoreState
{
    public byte robot_id;

    /// <summary>
    /// The UI checks this against 1; any other value counts as offline.
    /// </summary>
    public byte is_online;

    public byte techcore_level;

    public byte max_level;

    public byte can_exchange_levels;

    public float x;

    public float y;

    public float z;

    public float pitch;

    public float roll;

    public float yaw;

    public ushort position_uid;

    public byte status;

    public byte putin_state;

    public byte move_state;

    public byte rotate_state;

    public byte be_robbed;

    public byte is_assembly_area;

    public ushort leave_assembly_countdown;

    public ushort fix_timegap_both_complete;

    public ushort left_timegap_both_complete;

    public ushort fix_exchange_time_in_max_level;

    public ushort left_time_in_max_level;

    public ushort fix_buffer_time_to_be_robbed;

    public ushort left_buffer_time_to_be_robbed;

    public ushort error_code;

    /// <summary>
    /// Per-level success counters. As bytes they range from 0 to 255, and EnvTechCorePanel prints
    /// them as plain numbers.
    /// </summary>
    public byte success_times_for_lv1;

    public byte success_times_for_lv2;

    public byte success_times_for_lv3;

    public byte success_times_for_lv4;

    /// <summary>
    /// Byte temperatures, 0 to 255. EnvTechCorePanel appends ℃ to them.
    /// </summary>
    public byte move_compensation_motor_temperature;

    public byte rotation_compensation_motor_temperature;


    /// <summary>
    /// A ushort, so the value ranges from 0 to 65535; EnvTechCorePanel shows it as a bare number.
    /// </summary>
    public ushort magnet_current;

    public byte magnet_is_open;

    [Description("是否在兑换中")]
    public byte is_exchanging;

    [Description("正计时超载后软急停累计时长,秒级")]
    public byte cooperate_soft_stop_duration;

    [Description("正计时超载后软急停累计时长上限，达到后发惩罚奖励，秒级")]
    public byte cooperate_soft_stop_duration_max;
};
#region
/// <summary>
/// Command codes sent as the second argument of the -techcoreadminctrl order. The values run
/// consecutively from 0 to 16, and the numbered comments sit one above each value.
/// </summary>
public class Techcore2026Command
{

    //1.正常状态
    public static int Normal = 0;

    //2.启动兑换
    public static int StartExchange = 1;

    //3.退出兑换
    public static int QuitExchange = 2;

    //4.确认装配
    public static int ConfirmExchange = 3;

    //5.前往清理点
    public static int ClearPoint = 4;

    //6.自控急停 ：要求，急停后重置到初始态，通过各种反馈让客户端知晓已经完成了重置，只能去清理点/复位点，不能进行任何其他控制
    public static int EmergencyStop = 5;

    //7.取消急停：急停后使用
    public static int StopRecover = 6;

    //8. 复位 复位点
    public static int Reset = 7;

    //9. 复原单元
    public static int RemoveUnit = 8;

    //10. 打开吸盘
    public static int OpenMagnet = 9;

    //11. 关闭吸盘
    public static int CloseMagnet = 10;

    //12. 对接装置复位
    public static int DockingReset = 11;

    //13. 对接装置应力校准
    public static int DockingSelfCheck = 12;

    //14. 对接装置锁定
    public static int DockingPositionLock = 13;

    //15. 对接装置解锁
    public static int DockingPositionUnLock = 14;

    //16. 底盘复位
    public static int WholeReset = 15;

    //17. 全机应力标校
    public static int WholeSelfCheck = 16;
}

/// <summary>
/// Display text for exception types. The indexer throws KeyNotFoundException for a type missing
/// from the table, while TryGetValue returns false instead.
/// </summary>
public class TechCoreExceptionTypeString
{
    /// <summary>
    /// Static, so it is built once when the class is first used; it holds 14 entries.
    /// </summary>
    public static Dictionary<TechCoreExceptionType, string> ExceptionDescriptions = new Dictionary<TechCoreExceptionType, string>
    {
        { TechCoreExceptionType.Offline, "场地道具离线" },
        { TechCoreExceptionType.ArmOffLine, "机械臂离线" },
        { TechCoreExceptionType.ArmPhysicStop, "硬件急停" },
        { TechCoreExceptionType.IOCtrOffLine, "IO控制板离线" },
        { TechCoreExceptionType.ArmActionTimeOut, "机械臂动作超时" },
        { TechCoreExceptionType.ArmSelfCheckFail, "机械臂自检失败" },
        { TechCoreExceptionType.DockingDeviceSelfCheckFail, "对接装置零点标定自检失败" },
        { TechCoreExceptionType.DockingDeviceActionTimeOut, "对接装置动作超时" },
        { TechCoreExceptionType.MoveMotorOffLine, "平移重力补偿电机离线" },
        { TechCoreExceptionType.PitchMotorOffLine, "俯仰重力补偿电机离线" },
        { TechCoreExceptionType.RotationMotorOffLine, "旋转重力补偿电机离线" },
        { TechCoreExceptionType.SensorTriggerAfterArmReset, "机械臂复位后任意传感器触发" },
        { TechCoreExceptionType.SensorTriggerNotInBattle, "检测到准备阶段、自检阶段、倒计时阶段任意红外触发" },
        { TechCoreExceptionType.ArmSoftWareStopk, "软件急停" },


    };
}
#endregion
