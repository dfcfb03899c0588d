/*
 * Drives a judge-side control panel for two rune devices, team 0 and team 1, shown as red and
 * blue. Buttons send text commands through Utility.JudgeSendGMOrder, each gated on login time and
 * the connection flag of runeInfo[0]. Every online frame, Update rewrites both status labels from
 * App.Instance.runeInfo and runs the armor-query countdown. An armor query is a round trip:
 * QueryRuneArmor sends the command and starts a 3-second wait. Then either
 * OnRuneArmorLifeQueryResult, fed by event 10245, fills Content with rows, or QueryOverTime shows
 * one placeholder row. Init must run before the first Update, because Update uses the fields it
 * assigns.
 */
using System.Collections.Generic;
using System;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class EnvRunePanel : MonoBehaviour
{
    private GameObject ArmorQueryWait;
    private Transform Content;
    private TextMeshProUGUI RedRuneStatus;
    private TextMeshProUGUI BlueRuneStatus;
    private TextMeshProUGUI QueryTime;
    private Button RedRuneDisable;
    private Button BlueRuneDisable;
    private Button RedRuneActivating;
    private Button BlueRuneActivating;
    private Button RedRuneAchieved;
    private Button BlueRuneAchieved;
    private Button SmallRedRuneActivating;
    private Button SmallBlueRuneActivating;
    private Button SmallRedRuneAchieved;
    private Button SmallBlueRuneAchieved;
    private Button ManualQuery;
    private Button SetID;
    private Button SelfCheck;
    private Button Round;
    private Button RoundBack;
    private Button Reset;
    private Button Stop;
    private Button Close;

    /// <summary>
    /// Rows instantiated under Content for the last query result. Every path that shows new rows
    /// destroys and clears the old ones first. The list is created in Init, so QueryRuneArmor and
    /// the reply handler need Init to have run.
    /// </summary>
    List<GameObject> ArmorStatusObj;
    /// <summary>
    /// Cap on result rows. A reply with more armor entries than this stops after the tenth row and
    /// logs a warning.
    /// </summary>
    private int ArmorNumMax = 10;

    /// <summary>
    /// Seconds left before a pending armor query times out; any value at or below zero means no
    /// query is pending. QueryRuneArmor sets it to 3, and the reply handler and the offline branch
    /// set it back to -1.
    /// </summary>
    private float queryOverTime = -1f;
    /// <summary>
    /// Sets up the widgets and the row list, then subscribes the reply handler to event 10245.
    /// OnDestroy removes that same subscription.
    /// </summary>
    public void Init()
    {
        InitGameObject();
        ArmorStatusObj = new List<GameObject>();
        App.Instance.ServerUIAddEvent(10245, OnRuneArmorLifeQueryResult, false);
    }

    private void OnDestroy()
    {
        App.Instance.RemoveEvent(10245, OnRuneArmorLifeQueryResult);
    }

    private void Update()
    {
        // While offline, a pending query is dropped, the wait overlay is hidden and ManualQuery is
        // enabled again, so an old query never times out after reconnecting. The status labels
        // keep their last text.
        if (App.Instance.app_login_time <= 0 || App.Instance.runeInfo[0].connect != 1)
        {
            queryOverTime = -1f;
            ArmorQueryWait.SetActive(false);
            ManualQuery.interactable = true;
            return;
        }

        // The countdown runs only while the value is positive. After it crosses zero,
        // QueryOverTime fires once and the value stays non-positive until the next query. Example:
        // starting from 3 at a steady 0.02 s per frame, it reaches zero after about 150 frames.
        if (queryOverTime > 0)
        {
            queryOverTime -= Time.deltaTime;
            if (queryOverTime <= 0f)
            {
                QueryOverTime();
            }
        }
        // Both labels are rebuilt every online frame, so the remaining-time text follows runeInfo
        // without any event.
        UpdateState(0);
        UpdateState(1);
    }

    /// <summary>
    /// Looks up each widget as a direct child by exact name and wires its click handler. A missing
    /// child makes the lookup null, and the chained call then throws.
    /// </summary>
    private void InitGameObject()
    {
        ArmorQueryWait = transform.Find("ArmorQueryWait").gameObject;
        Content = transform.Find("Content");
        RedRuneStatus = transform.Find("RedRuneStatus").GetComponent<TextMeshProUGUI>();
        BlueRuneStatus = transform.Find("BlueRuneStatus").GetComponent<TextMeshProUGUI>();
        QueryTime = transform.Find("QueryTime").GetComponent<TextMeshProUGUI>();
        RedRuneDisable = transform.Find("RedRuneDisable").GetComponent<Button>();
        BlueRuneDisable = transform.Find("BlueRuneDisable").GetComponent<Button>();
        RedRuneActivating = transform.Find("RedRuneActivating").GetComponent<Button>();
        BlueRuneActivating = transform.Find("BlueRuneActivating").GetComponent<Button>();
        RedRuneAchieved = transform.Find("RedRuneAchieved").GetComponent<Button>();
        BlueRuneAchieved = transform.Find("BlueRuneAchieved").GetComponent<Button>();
        SmallRedRuneActivating = transform.Find("SmallRedRuneActivating").GetComponent<Button>();
        SmallBlueRuneActivating = transform.Find("SmallBlueRuneActivating").GetComponent<Button>();
        SmallRedRuneAchieved = transform.Find("SmallRedRuneAchieved").GetComponent<Button>();
        SmallBlueRuneAchieved = transform.Find("SmallBlueRuneAchieved").GetComponent<Button>();
        ManualQuery = transform.Find("ManualQuery").GetComponent<Button>();
        SetID = transform.Find("SetID").GetComponent<Button>();
        SelfCheck = transform.Find("SelfCheck").GetComponent<Button>();
        Round = transform.Find("Round").GetComponent<Button>();
        RoundBack = transform.Find("RoundBack").GetComponent<Button>();
        Reset = transform.Find("Reset").GetComponent<Button>();
        Stop = transform.Find("Stop").GetComponent<Button>();
        Close = transform.Find("Close").GetComponent<Button>();
        RedRuneDisable.onClick.AddListener(OnRedRuneDisable);
        BlueRuneDisable.onClick.AddListener(OnBlueRuneDisable);
        RedRuneActivating.onClick.AddListener(OnRedRuneActivating);
        BlueRuneActivating.onClick.AddListener(OnBlueRuneActivating);
        RedRuneAchieved.onClick.AddListener(OnRedRuneAchieved);
        BlueRuneAchieved.onClick.AddListener(OnBlueRuneAchieved);
        SmallRedRuneActivating.onClick.AddListener(OnSmallRedRuneActivating);
        SmallBlueRuneActivating.onClick.AddListener(OnSmallBlueRuneActivating);
        SmallRedRuneAchieved.onClick.AddListener(OnSmallRedRuneAchieved);
        SmallBlueRuneAchieved.onClick.AddListener(OnSmallBlueRuneAchieved);
        ManualQuery.onClick.AddListener(QueryRuneArmor);
        SetID.onClick.AddListener(OnSetID);
        SelfCheck.onClick.AddListener(OnSelfCheck);
        Round.onClick.AddListener(OnRound);
        RoundBack.onClick.AddListener(OnRoundBack);
        Reset.onClick.AddListener(OnReset);
        Stop.onClick.AddListener(OnStop);
        Close.onClick.AddListener(OnClose);
    }

    /// <summary>
    /// Maps the numeric state in runeInfo[teamid] to a status label. The two success states append
    /// runeInfo[teamid].time and an s suffix, so time 30 ends the label with 剩余30s. The forbidden
    /// and finished states share one label, and any unlisted value gets the fallback label. Team 0
    /// writes the red label; any other id writes the blue one.
    /// </summary>
    private void UpdateState(int teamid)
    {
        string message;
        switch(App.Instance.runeInfo[teamid].state)
        {
            case (int)RuneState.RUNE_STATE_FORBID:
                message = "不可激活";
                break;
            case (int)RuneState.RUNE_STATE_active_big_ready:
                message = "可激活(大)";
                break;
            case (int)RuneState.RUNE_STATE_active_big_process:
                message = "正在激活(大)";
                break;
            case (int)RuneState.RUNE_STATE_active_big_success:
                message = "已激活(大) 剩余" + App.Instance.runeInfo[teamid].time.ToString() + "s";
                break;
            case (int)RuneState.RUNE_STATE_active_small_ready:
                message = "可激活(小)";
                break;
            case (int)RuneState.RUNE_STATE_active_small_process:
                message = "正在激活(小)";
                break;
            case (int)RuneState.RUNE_STATE_active_small_sucess:
                message = "已激活(小) 剩余" + App.Instance.runeInfo[teamid].time.ToString() + "s";
                break;
            case (int)RuneState.RUNE_STATE_finish:
                message = "不可激活";
                break;
            case (int)RuneState.RUNE_STATE_CD_Small:
                message = "冷却中(小)";
                break;
            case (int)RuneState.RUNE_STATE_CD_Big:
                message = "冷却中(大)";
                break;
            case (int)RuneState.RUNE_STATE_UNactivated:
                message = "未激活";
                break;
            default:
                message = "未知状态";
                break;
        }

        if (teamid == 0)
        {
            RedRuneStatus.text = message;
        }
        else
        {
            BlueRuneStatus.text = message;
        }
        
    }

    /// <summary>
    /// Each rune command handler follows one pattern. It returns silently unless logged in and
    /// runeInfo[0] reports connect == 1. It then passes a command template, a device id (Red
    /// handlers use 1, Blue handlers use 2) and a target RuneState to JudgeSendGMOrder.
    /// </summary>
    private void OnRedRuneDisable()
    {
        if (App.Instance.app_login_time <= 0 || App.Instance.runeInfo[0].connect != 1)
        {
            return;
        }
        string command = "-rune {0} {1}";
        int id = 1;
        byte state = (byte)RuneState.RUNE_STATE_FORBID;
        Utility.JudgeSendGMOrder(command, id, state);
    }

    private void OnBlueRuneDisable()
    {
        // Blue handlers also check runeInfo[0] here, so both colors depend on that one connection
        // flag.
        if (App.Instance.app_login_time <= 0 || App.Instance.runeInfo[0].connect != 1)
        {
            return;
        }
        string command = "-rune {0} {1}";
        int id = 2;
        byte state = (byte)RuneState.RUNE_STATE_FORBID;
        Utility.JudgeSendGMOrder(command, id, state);
    }

    private void OnRedRuneActivating()
    {
        if (App.Instance.app_login_time <= 0 || App.Instance.runeInfo[0].connect != 1)
        {
            return;
        }
        string command = "-rune {0} {1}";
        int id = 1;
        byte state = (byte)RuneState.RUNE_STATE_active_big_process;
        Utility.JudgeSendGMOrder(command, id, state);
    }

    private void OnBlueRuneActivating()
    {
        if (App.Instance.app_login_time <= 0 || App.Instance.runeInfo[0].connect != 1)
        {
            return;
        }
        string command = "-rune {0} {1}";
        int id = 2;
        byte state = (byte)RuneState.RUNE_STATE_active_big_process;
        Utility.JudgeSendGMOrder(command, id, state);
    }

    private void OnRedRuneAchieved()
    {
        if (App.Instance.app_login_time <= 0 || App.Instance.runeInfo[0].connect != 1)
        {
            return;
        }
        // The big-rune achieved handlers use a different command with two extra fixed arguments.
        // The small-rune achieved handlers use the same template as activation.
        string command = "-bigrune {0} {1} 50 10";
        int id = 1;
        byte state = (byte)RuneState.RUNE_STATE_active_big_success;
        Utility.JudgeSendGMOrder(command, id, state);
    }

    private void OnBlueRuneAchieved()
    {
        if (App.Instance.app_login_time <= 0 || App.Instance.runeInfo[0].connect != 1)
        {
            return;
        }
        string command = "-bigrune {0} {1} 50 10";
        int id = 2;
        byte state = (byte)RuneState.RUNE_STATE_active_big_success;
        Utility.JudgeSendGMOrder(command, id, state);
    }

    private void OnSmallRedRuneActivating()
    {
        if (App.Instance.app_login_time <= 0 || App.Instance.runeInfo[0].connect != 1)
        {
            return;
        }
        string command = "-rune {0} {1}";
        int id = 1;
        byte state = (byte)RuneState.RUNE_STATE_active_small_process;
        Utility.JudgeSendGMOrder(command, id, state);
    }

    private void OnSmallBlueRuneActivating()
    {
        if (App.Instance.app_login_time <= 0 || App.Instance.runeInfo[0].connect != 1)
        {
            return;
        }
        string command = "-rune {0} {1}";
        int id = 2;
        byte state = (byte)RuneState.RUNE_STATE_active_small_process;
        Utility.JudgeSendGMOrder(command, id, state);
    }

    private void OnSmallRedRuneAchieved()
    {
        if (App.Instance.app_login_time <= 0 || App.Instance.runeInfo[0].connect != 1)
        {
            return;
        }
        string command = "-rune {0} {1}";
        int id = 1;
        byte state = (byte)RuneState.RUNE_STATE_active_small_sucess;
        Utility.JudgeSendGMOrder(command, id, state);
    }

    private void OnSmallBlueRuneAchieved()
    {
        if (App.Instance.app_login_time <= 0 || App.Instance.runeInfo[0].connect != 1)
        {
            return;
        }
        string command = "-rune {0} {1}";
        int id = 2;
        byte state = (byte)RuneState.RUNE_STATE_active_small_sucess;
        Utility.JudgeSendGMOrder(command, id, state);
    }

    /// <summary>
    /// Also the ManualQuery click handler.
    /// </summary>
    public void QueryRuneArmor()
    {
        if(App.Instance.app_login_time <= 0 || App.Instance.runeInfo[0].connect != 1){
            return;
        }
        // The command is sent first. Old rows are then cleared and the button stays disabled until
        // a reply arrives, the 3-second timeout re-enables it or the panel goes offline.
        string command = "-runearmorlife";
        Utility.JudgeSendGMOrder(command);
        //显示查询时间
        string time = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        QueryTime.text = string.Format("最近查询时间：{0}", time);

        // The null checks skip rows already destroyed, since Unity objects compare equal to null
        // after destruction.
        if (ArmorStatusObj.Count > 0){
            for(int i = 0; i < ArmorStatusObj.Count; i++)
            {
                if (ArmorStatusObj[i] != null)
                {
                    Destroy(ArmorStatusObj[i]);
                }
            }
            ArmorStatusObj.Clear();
        }
        
        // 显示等待查询界面
        ArmorQueryWait.SetActive(true);
        ManualQuery.interactable = false;
        // Three seconds of Update countdown; see the queryOverTime field.
        queryOverTime = 3;
    }

    private void OnSetID()
    {
        if(App.Instance.app_login_time <= 0 || App.Instance.runeInfo[0].connect != 1){
            return;
        }
        string command = "-runesetid";
        Utility.JudgeSendGMOrder(command);
    }

    private void OnSelfCheck()
    {
        if(App.Instance.app_login_time <= 0 || App.Instance.runeInfo[0].connect != 1){
            return;
        }
        string command = "-runeselfcheck";
        Utility.JudgeSendGMOrder(command);
    }

    private void OnRound()
    {
        if(App.Instance.app_login_time <= 0 || App.Instance.runeInfo[0].connect != 1){
            return;
        }
        string command = "-runerotate 0";
        Utility.JudgeSendGMOrder(command);
    }

    private void OnRoundBack()
    {
        if(App.Instance.app_login_time <= 0 || App.Instance.runeInfo[0].connect != 1){
            return;
        }
        string command = "-runerotate 1";
        Utility.JudgeSendGMOrder(command);
    }

    private void OnReset()
    {
        if(App.Instance.app_login_time <= 0 || App.Instance.runeInfo[0].connect != 1){
            return;
        }
        string command = "-runereset";
        Utility.JudgeSendGMOrder(command);
    }

    /// <summary>
    /// Sends state 0 to device ids 1 and 2 in turn, one command each, using the same template as
    /// the other rune handlers.
    /// </summary>
    private void OnStop()
    {
        if(App.Instance.app_login_time <= 0 || App.Instance.runeInfo[0].connect != 1){
            return;
        }
        string command = "-rune {0} {1}";
        int id = 1;
        int state = 0;
        Utility.JudgeSendGMOrder(command, id, state);

        id = 2;
        Utility.JudgeSendGMOrder(command, id, state);
    }

    /// <summary>
    /// Only hides the panel. The event subscription stays active, so replies still rebuild rows
    /// while hidden. Update does not run on an inactive object, so a pending countdown pauses until
    /// the panel is shown again.
    /// </summary>
    private void OnClose()
    {
        gameObject.SetActive(false);
        return;
    }

    /// <summary>
    /// Handles event 10245 whether or not a query is pending. Replies with isWindMill other than 1
    /// are ignored, so a pending wait then ends only by timeout or by going offline. For an
    /// accepted reply, old rows are destroyed, the wait state is cleared, and one row is built per
    /// entry from lifeInfos. lifeInfos must hold at least robotTotalArmorNum items.
    /// </summary>
    private void OnRuneArmorLifeQueryResult(RecvProtoEvent ev)
    {
        S1BattleProto2022ClientRobotArmorLifeQueryResult proto = new S1BattleProto2022ClientRobotArmorLifeQueryResult();
        proto.UnPack(ev.header, new ByteBuffer(ev.body));
        if(proto.isWindMill == 1)
        {
            if (ArmorStatusObj.Count > 0){
                for(int i = 0; i < ArmorStatusObj.Count; i++)
                {
                    if (ArmorStatusObj[i] != null)
                    {
                        Destroy(ArmorStatusObj[i]);
                    }
                }
                ArmorStatusObj.Clear();
            }
            ArmorQueryWait.SetActive(false);
            queryOverTime = -1f;
            ManualQuery.interactable = true;
            // Example: robotTotalArmorNum 12 builds rows for entries 0 to 9. At i 10 the handler
            // logs the warning and returns, keeping those ten rows.
            for (int i = 0; i < proto.robotTotalArmorNum; i++)
            {
                if (i >= ArmorNumMax)
                {
                    Debuger.Warning(DebugLogEnum.JUDGE, "能量机关装甲查询返回结果超出十块!");
                    return;
                }
                // The prefab is loaded synchronously on every iteration and instantiated, then the
                // loaded asset is released while the instance is kept.
                GameObject armorStatusPrefab = UnityEngine.AddressableAssets.Addressables.LoadAssetAsync<GameObject>("ServerUI/ArmorStatus").WaitForCompletion();
                GameObject go = GameObject.Instantiate(armorStatusPrefab);
                UnityEngine.AddressableAssets.Addressables.Release(armorStatusPrefab);

                go.transform.SetParent(Content);
                // Each row gets the entry's module id and life state, then the compact display via
                // InitSmallShow.
                go.transform.GetComponent<ArmorStatus>().Init(proto.lifeInfos[i].moduleId, proto.lifeInfos[i].lifeState);
                go.transform.GetComponent<ArmorStatus>().InitSmallShow();
                ArmorStatusObj.Add(go);
            }
        }
    }

    /// <summary>
    /// Timeout path, reached once from Update. It clears old rows, re-enables ManualQuery and adds
    /// a single row initialised with 0 and 0, which skips InitSmallShow unlike reply rows. It
    /// leaves queryOverTime non-positive without resetting it to -1, and Update treats both the
    /// same.
    /// </summary>
    private void QueryOverTime()
    {
        /// 先删除装甲，再显示无装甲
        if (ArmorStatusObj.Count > 0){
            for(int i = 0; i < ArmorStatusObj.Count; i++)
            {
                if (ArmorStatusObj[i] != null)
                {
                    Destroy(ArmorStatusObj[i]);
                }
            }
            ArmorStatusObj.Clear();
        }
        ArmorQueryWait.SetActive(false);
        ManualQuery.interactable = true;
        GameObject armorStatusPrefab = UnityEngine.AddressableAssets.Addressables.LoadAssetAsync<GameObject>("ServerUI/ArmorStatus").WaitForCompletion();
        GameObject go = GameObject.Instantiate(armorStatusPrefab);
        UnityEngine.AddressableAssets.Addressables.Release(armorStatusPrefab);
        go.transform.SetParent(Content);
        go.transform.GetComponent<ArmorStatus>().Init(0, 0);
        ArmorStatusObj.Add(go);
    }
}
