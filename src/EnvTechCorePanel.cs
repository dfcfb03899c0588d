/*
 * Runs one team's tech core control panel: it shows detailed status from
 * App.Instance.techcoreInfo[teamId] and turns each button press into a -techcoreadminctrl order.
 * Init must be called first; it sets the team and robot id, then InitGameObject finds the named
 * children and attaches one handler per button. While the app is logged in and the core reports
 * online, Update refreshes the texts every frame; otherwise they keep their last values. Every
 * command button goes through ControlExchange, which repeats the online check and then sends the
 * robot id, command code and a parameter through Utility.JudgeSendGMOrder.
 */
using UnityEngine;
using Newtonsoft.Json;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Events;

public class EnvTechCorePanel : MonoBehaviour
{
    /// <summary>
    /// Stays -1 until Init runs. Update tests it first, so techcoreInfo is never indexed with -1.
    /// </summary>
    private int teamId = -1;

    /// <summary>
    /// Robot id placed in every order: 12 for team 0 and 112 for any other team.
    /// </summary>
    private int TechCoreRobotID = -1;

    private TextMeshProUGUI Title; //标题
    private TextMeshProUGUI ArmStatusValue; //装配站状态值
    /// <summary>
    /// Filled from move_compensation_motor_temperature in UpdateState.
    /// </summary>
    private TextMeshProUGUI RollTemperatureValue; //横滚电机温度值
    /// <summary>
    /// Filled from rotation_compensation_motor_temperature in UpdateState.
    /// </summary>
    private TextMeshProUGUI PitchTemperatureValue; //俯仰电机温度值
    private TextMeshProUGUI MagnetCurrentValue; //磁力吸盘电流值
    private TextMeshProUGUI MagnetStatusValue; //磁力吸盘状态值
    private TextMeshProUGUI Level1Count; //一难度成功次数
    private TextMeshProUGUI Level2Count; //二难度成功次数
    private TextMeshProUGUI Level3Count; //三难度成功次数
    private TextMeshProUGUI Level4Count; //四难度成功次数

    /// <summary>
    /// The four level buttons send StartExchange with difficulty 1 to 4 as the parameter.
    /// UpdateState disables FourthLevel while be_robbed is 1.
    /// </summary>
    private Button FirstLevel; //一难度选择按钮
    private Button SecondLevel; //二难度选择按钮
    private Button ThirdLevel; //三难度选择按钮
    private Button FourthLevel; //四难度选择按钮
    private Button SelfCheck; //自检按钮
    private Button Reset; //复位按钮
    /// <summary>
    /// Sends WholeReset, whereas Reset sends DockingReset.
    /// </summary>
    private Button ResetAll;//底盘复位
    private Button MineClearing; //复原单元放置按钮
    private Button TurnOnElectromagnet; //打开磁力吸盘按钮
    private Button TurnOffElectromagnet; //关闭磁力吸盘按钮
    private Button Stop; //急停按钮
    private Button Recover; //急停恢复按钮
    private Button Close; //关闭面板按钮

    /// <summary>
    /// Call once before use. A second call attaches every listener again, so one click would then
    /// send its order twice.
    /// </summary>
    public void Init(int team_id)
    {
        teamId = team_id;

        TechCoreRobotID = teamId == 0 ? 12 : 112;

        // Widgets must be found before Title is assigned on the next line.
        InitGameObject();

        Title.text = teamId == 0 ? "红科技核心" : "蓝科技核心";
    }

    /// <summary>
    /// The || short-circuits, so the techcoreInfo index is not evaluated while teamId is still -1.
    /// When the core is offline nothing is cleared, and the texts keep their last values.
    /// </summary>
    private void Update()
    {
        // App应用关闭或 离线
        if (teamId == -1 || App.Instance.app_login_time <= 0 || App.Instance.techcoreInfo[teamId].is_online != 1)
            return;

        UpdateState();
    }
    /// <summary>
    /// 查找游戏物体并初始化
    /// </summary>
    private void InitGameObject()
    {
        // transform.Find matches direct children by name. A missing child returns null and the
        // chained GetComponent throws, so these names must match the hierarchy exactly.
        Title = transform.Find("Title").GetComponent<TextMeshProUGUI>();
        ArmStatusValue = transform.Find("ArmStatusValue").GetComponent<TextMeshProUGUI>();
        RollTemperatureValue = transform.Find("RollTemperatureValue").GetComponent<TextMeshProUGUI>();
        PitchTemperatureValue = transform.Find("PitchTemperatureValue").GetComponent<TextMeshProUGUI>();
        MagnetCurrentValue = transform.Find("MagnetCurrentValue").GetComponent<TextMeshProUGUI>();
        MagnetStatusValue = transform.Find("MagnetStatusValue").GetComponent<TextMeshProUGUI>();
        Level1Count = transform.Find("Level1Count").GetComponent<TextMeshProUGUI>();
        Level2Count = transform.Find("Level2Count").GetComponent<TextMeshProUGUI>();
        Level3Count = transform.Find("Level3Count").GetComponent<TextMeshProUGUI>();
        Level4Count = transform.Find("Level4Count").GetComponent<TextMeshProUGUI>();

        FirstLevel = transform.Find("FirstLevel").GetComponent<Button>();
        SecondLevel = transform.Find("SecondLevel").GetComponent<Button>();
        ThirdLevel = transform.Find("ThirdLevel").GetComponent<Button>();
        FourthLevel = transform.Find("FourthLevel").GetComponent<Button>();
        SelfCheck = transform.Find("SelfCheck").GetComponent<Button>();
        Reset = transform.Find("Reset").GetComponent<Button>();
        // Found under the child name AllReset, which differs from the field name.
        ResetAll = transform.Find("AllReset").GetComponent<Button>();
        MineClearing = transform.Find("MineClearing").GetComponent<Button>();
        TurnOnElectromagnet = transform.Find("TurnOnElectromagnet").GetComponent<Button>();
        TurnOffElectromagnet = transform.Find("TurnOffElectromagnet").GetComponent<Button>();
        Stop = transform.Find("Stop").GetComponent<Button>();
        Recover = transform.Find("Recover").GetComponent<Button>();
        Close = transform.Find("Close").GetComponent<Button>();

        // One listener per button; each handler only chooses a command code and parameter for
        // ControlExchange.
        FirstLevel.onClick.AddListener(OnFirstLevel);
        SecondLevel.onClick.AddListener(OnSecondLevel);
        ThirdLevel.onClick.AddListener(OnThirdLevel);
        FourthLevel.onClick.AddListener(OnFourthLevel);
        SelfCheck.onClick.AddListener(OnSelfCheck);
        Reset.onClick.AddListener(OnReset);
        ResetAll.onClick.AddListener(OnResetAll);
        MineClearing.onClick.AddListener(OnMineClearing);
        TurnOnElectromagnet.onClick.AddListener(OnTurnOnElectromagnet);
        TurnOffElectromagnet.onClick.AddListener(OnTurnOffElectromagnet);
        Stop.onClick.AddListener(OnStop);
        Recover.onClick.AddListener(OnRecover);
        Close.onClick.AddListener(OnClose);
    }
    /// <summary>
    /// 更新状态显示
    /// </summary>
    private void UpdateState()
    {
        //装配站状态
        if (App.Instance.techcoreInfo[teamId].status == TechCore2026StatusFromServer.Init)
        {
            ArmStatusValue.text = "初始态需复位";
        }
        else if (App.Instance.techcoreInfo[teamId].status == TechCore2026StatusFromServer.ClearPoint)
        {
            ArmStatusValue.text = "已到清理点";
        }
        else if (App.Instance.techcoreInfo[teamId].status == TechCore2026StatusFromServer.GoClear)
        {
            ArmStatusValue.text = "去清理点";
        }
        else if (App.Instance.techcoreInfo[teamId].status == TechCore2026StatusFromServer.ExchangePoint)
        {
            // There is no be_robbed branch here, so a robbed core still shows its own level; for
            // example, techcore_level 2 yields "2" before the assembling suffix.
            ArmStatusValue.text = App.Instance.techcoreInfo[teamId].techcore_level.ToString() + "难度装配中";
        }
        else if (App.Instance.techcoreInfo[teamId].status == TechCore2026StatusFromServer.GoExchangePoint)
        {
            ArmStatusValue.text = "去" + App.Instance.techcoreInfo[teamId].techcore_level.ToString() + "难度装配点";
        }
        else if (App.Instance.techcoreInfo[teamId].status == TechCore2026StatusFromServer.ResetPoint)
        {
            ArmStatusValue.text = "已到复位点";
        }
        else if (App.Instance.techcoreInfo[teamId].status == TechCore2026StatusFromServer.Resetting)
        {
            ArmStatusValue.text = "去复位点";
        }
        else if (App.Instance.techcoreInfo[teamId].status == TechCore2026StatusFromServer.Stop)
        {
            ArmStatusValue.text = "急停中";
        }
        else if (App.Instance.techcoreInfo[teamId].status == TechCore2026StatusFromServer.ResetedToOtherSide)
        {
            // The two OtherSide states and Initing each get their own text here.
            ArmStatusValue.text = "已到对面复位点";
        }
        else if (App.Instance.techcoreInfo[teamId].status == TechCore2026StatusFromServer.ResetingToOtherSide)
        {
            ArmStatusValue.text = "去对面复位点";
        }
        else if (App.Instance.techcoreInfo[teamId].status == TechCore2026StatusFromServer.Initing)
        {
            ArmStatusValue.text = "初始化中";
        }
        else
        {
            // Any status code not matched above shows the unknown text.
            ArmStatusValue.text = "状态未知";
        }

        //横滚电机温度
        RollTemperatureValue.text = App.Instance.techcoreInfo[teamId].move_compensation_motor_temperature.ToString() + "℃";

        //纵滚电机温度
        PitchTemperatureValue.text = App.Instance.techcoreInfo[teamId].rotation_compensation_motor_temperature.ToString() + "℃";

        //磁力吸盘电流
        MagnetCurrentValue.text = App.Instance.techcoreInfo[teamId].magnet_current.ToString() ?? "";

        //一难度成功次数

        Level1Count.text = App.Instance.techcoreInfo[teamId].success_times_for_lv1.ToString() ?? "";

        //二难度成功次数
        Level2Count.text = App.Instance.techcoreInfo[teamId].success_times_for_lv2.ToString() ?? "";

        //三难度成功次数
        Level3Count.text = App.Instance.techcoreInfo[teamId].success_times_for_lv3.ToString() ?? "";

        //四难度成功次数
        Level4Count.text = App.Instance.techcoreInfo[teamId].success_times_for_lv4.ToString() ?? "";

        //磁力吸盘状态
        MagnetStatusValue.text = App.Instance.techcoreInfo[teamId].magnet_is_open == 1 ? "打开" : "关闭";

        // Disables FourthLevel while be_robbed is 1 and re-enables it as soon as it is not. The
        // inner checks mean interactable is written only when its value actually changes.
        if (App.Instance.techcoreInfo[teamId].be_robbed == 1)
        {
            if (FourthLevel.interactable == true)
                FourthLevel.interactable = false;
        }
        else
        {
            if (FourthLevel.interactable == false)
                FourthLevel.interactable = true;
        }
    }
    /// <summary>
    /// 一难度选择按钮功能
    /// </summary>
    private void OnFirstLevel()
    {
        // The parameter is the difficulty: 1 here, and 2 to 4 in the next three handlers.
        ControlExchange(Techcore2026Command.StartExchange, 1);
    }
    /// <summary>
    /// 二难度选择按钮功能
    /// </summary>
    private void OnSecondLevel()
    {
        ControlExchange(Techcore2026Command.StartExchange, 2);
    }
    /// <summary>
    /// 三难度选择按钮功能
    /// </summary>
    private void OnThirdLevel()
    {
        ControlExchange(Techcore2026Command.StartExchange, 3);
    }
    /// <summary>
    /// 四难度选择按钮功能
    /// </summary>
    private void OnFourthLevel()
    {
        // This handler can only fire while FourthLevel is interactable, which means be_robbed is
        // not 1.
        ControlExchange(Techcore2026Command.StartExchange, 4);
    }
    /// <summary>
    /// 自检按钮功能
    /// </summary>
    private void OnSelfCheck()
    {
        // All commands other than StartExchange pass 0 as the parameter.
        ControlExchange(Techcore2026Command.WholeSelfCheck, 0);
    }
    /// <summary>
    /// 复位按钮功能
    /// </summary>
    private void OnReset()
    {
        // Sends DockingReset (11); WholeReset is sent by the ResetAll button instead.
        ControlExchange(Techcore2026Command.DockingReset, 0);
    }
    /// <summary>
    /// 底盘复位按钮功能
    /// </summary>
    private void OnResetAll()
    {
        ControlExchange(Techcore2026Command.WholeReset, 0);
    }
    /// <summary>
    /// 复原单元放置按钮功能
    /// </summary>
    private void OnMineClearing()
    {
        // Sends RemoveUnit (8) from the button named MineClearing.
        ControlExchange(Techcore2026Command.RemoveUnit, 0);
    }
    /// <summary>
    /// 打开磁力吸盘按钮功能
    /// </summary>
    private void OnTurnOnElectromagnet()
    {
        ControlExchange(Techcore2026Command.OpenMagnet, 0);
    }
    /// <summary>
    /// 关闭磁力吸盘按钮功能
    /// </summary>
    private void OnTurnOffElectromagnet()
    {
        ControlExchange(Techcore2026Command.CloseMagnet, 0);
    }
    /// <summary>
    /// 急停按钮功能
    /// </summary>
    private void OnStop()
    {
        // The same EmergencyStop (5) order that EnvTechCore's popup sends.
        ControlExchange(Techcore2026Command.EmergencyStop, 0);
    }
    /// <summary>
    /// 急停恢复按钮功能
    /// </summary>
    private void OnRecover()
    {
        // StopRecover (6), used after an emergency stop.
        ControlExchange(Techcore2026Command.StopRecover, 0);
    }
    /// <summary>
    /// 关闭面板
    /// </summary>
    private void OnClose()
    {
        // Only hides the panel. Update stops running while the object is inactive and resumes when
        // it is shown again, and Init does not need to run again.
        this.gameObject.SetActive(false);
    }
    /// <summary>
    /// 装配站控制命令
    /// </summary>
    /// <param name="cmd">命令类型</param>
    /// <param name="param">参数</param>
    private void ControlExchange(int cmd, int param)
    {
        // Drops the command silently when the app is not logged in or the core is offline; the
        // buttons themselves stay clickable.
        if (App.Instance.app_login_time <= 0 || App.Instance.techcoreInfo[teamId].is_online != 1)
            return;

        // For example, team 1 choosing difficulty 3 sends the order with 112, 1 and 3 filled into
        // {0} {1} {2}.
        Utility.JudgeSendGMOrder("-techcoreadminctrl {0} {1} {2}", TechCoreRobotID, cmd, param);
    }
}
