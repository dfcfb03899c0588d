/*
 * Shows a supply station's detail view for teamId and sends supply commands for it through
 * Utility.JudgeSendGMOrder. Update refreshes status and counts every frame from
 * App.Instance.supplies[teamId] without checking the connection. Only the three release buttons
 * are gated by CheckEnable; load, finish-load and restart send regardless. Every command addresses
 * the station by GetSupplyID, not by teamId.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class EnvSupplyPanel : MonoBehaviour
{
    private TextMeshProUGUI supply_name;
    private TextMeshProUGUI supply_status;
    private TextMeshProUGUI supply_hasloadbox;
    private TextMeshProUGUI supply_hasloadbullet;
    private TextMeshProUGUI supply_releasedbox;
    private TextMeshProUGUI supply_releasedbullet;
    private Button BtnRelease50;
    private Button BtnRelease100;
    private Button BtnRelease200;
    private Button BtnLoad;
    private Button BtnFinishLoad;
    private Button BtnRestart;
    private Button BtnClose;
    /// <summary>
    /// Set through Init. It indexes App.Instance.supplies directly and selects the station id, with
    /// 0 meaning red.
    /// </summary>
    private int teamId;
    private void Start()
    {
        supply_name = transform.Find("Title").GetComponent<TextMeshProUGUI>();
        supply_status = transform.Find("StatusValue").GetComponent<TextMeshProUGUI>();
        supply_hasloadbox = transform.Find("LoadBoxValue").GetComponent<TextMeshProUGUI>();
        supply_hasloadbullet = transform.Find("LoadValue").GetComponent<TextMeshProUGUI>();
        supply_releasedbox = transform.Find("ReleaseBoxValue").GetComponent<TextMeshProUGUI>();
        supply_releasedbullet = transform.Find("ReleaseValue").GetComponent<TextMeshProUGUI>();

        BtnRelease50 = this.transform.Find("ReleaseBullet50").GetComponent<Button>();
        BtnRelease100 = this.transform.Find("ReleaseBullet100").GetComponent<Button>();
        BtnRelease200 = this.transform.Find("ReleaseBullet200").GetComponent<Button>();
        BtnLoad = this.transform.Find("Load").GetComponent<Button>();
        BtnFinishLoad = this.transform.Find("FishLoad").GetComponent<Button>();
        BtnRestart = this.transform.Find("Restart").GetComponent<Button>();
        BtnClose = this.transform.Find("Close").GetComponent<Button>();
        BtnRelease50.onClick.AddListener(OnBtnRelease50);
        BtnRelease100.onClick.AddListener(OnBtnRelease100);
        BtnRelease200.onClick.AddListener(OnBtnRelease200);
        BtnLoad.onClick.AddListener(OnBtnLoad);
        BtnFinishLoad.onClick.AddListener(OnBtnFinishLoad);
        BtnRestart.onClick.AddListener(OnBtnRestart);
        BtnClose.onClick.AddListener(OnBtnClose);
    }

    private void OnBtnRelease50()
    {
        if (!CheckEnable())
        {
            return;
        }
        SendSupplyFeed(50);
    }

    private void OnBtnRelease100()
    {
        if (!CheckEnable())
        {
            return;
        }
        SendSupplyFeed(100);
    }

    private void OnBtnRelease200()
    {
        if (!CheckEnable())
        {
            return;
        }
        SendSupplyFeed(200);
    }

    private void OnBtnLoad()
    {
        // OnBtnLoad and OnBtnFinishLoad send the same command and differ only in the trailing 1 or
        // 0.
        string command = "-supplyreload {0} 1";
        Utility.JudgeSendGMOrder(string.Format(command, GetSupplyID()));
    }

    private void OnBtnFinishLoad()
    {
        string command = "-supplyreload {0} 0";
        Utility.JudgeSendGMOrder(string.Format(command, GetSupplyID()));
    }

    private void OnBtnRestart()
    {
        string command = "-supplyrestart {0}";
        Utility.JudgeSendGMOrder(string.Format(command, GetSupplyID()));
    }

    private void OnBtnClose()
    {
        gameObject.SetActive(false);
    }


    private void Update()
    {
        // teamId 0 and 1 set the title; other values leave it as it was.
        if (teamId == 0)
        {
            supply_name.text = "红补给站";
        }
        else if (teamId == 1)
        {
            supply_name.text = "蓝补给站";
        }
        if (App.Instance.supplies[teamId].State == (int)SupplyStatus.SUPPLY_FREE)
        {
            supply_status.text = "空闲";
        }
        else if (App.Instance.supplies[teamId].State == (int)SupplyStatus.SUPPLY_FEED)
        {
            supply_status.text = "释放中";
        }
        else if (App.Instance.supplies[teamId].State == (int)SupplyStatus.SUPPLY_RELOAD)
        {
            // Uses the same 36-box threshold as the list tile, so both views agree on when loading
            // is complete.
            if (App.Instance.supplies[teamId].ReadyBox >= 36)
            {
                supply_status.text = "装填完毕";
            }
            else
            {
                supply_status.text = "装填中";

            }
        }
        else if (App.Instance.supplies[teamId].State == (int)SupplyStatus.SUPPLY_INITING)
        {
            supply_status.text = "未初始化";
        }
        // Counts come from supplies in boxes, with bullets shown as boxes times 50. Example:
        // ReadyBox 36 shows 36 盒 and 1800 颗.
        supply_hasloadbox.text = App.Instance.supplies[teamId].ReadyBox.ToString() + " 盒";
        supply_hasloadbullet.text = (App.Instance.supplies[teamId].ReadyBox*50).ToString() + " 颗";
        supply_releasedbox.text = App.Instance.supplies[teamId].FreedBox.ToString() + " 盒";
        supply_releasedbullet.text = (App.Instance.supplies[teamId].FreedBox*50).ToString() + " 颗";
    }

    public void Init(int team_id)
    {
        teamId = team_id;
    }

    /// <summary>
    /// Formats the supply id, a fixed 60 and the bullet count into the release command. It does no
    /// connection check itself; the release button handlers call CheckEnable first.
    /// </summary>
    public void SendSupplyFeed(int bullet)
    {
        string command = "-supplyfreed {0} {1} {2}";
        Utility.JudgeSendGMOrder(string.Format(command,GetSupplyID(),60,bullet));
    }

    private bool CheckEnable()
    {
        if(App.Instance.app_login_time <= 0 || App.Instance.supplies[teamId].Connect != 1){
            return false;
        }
        return true;
    }

    /// <summary>
    /// Team 0 maps to station 1 and any other team to 4, so an unexpected teamId targets the blue
    /// station.
    /// </summary>
    private int GetSupplyID()
    {
        if (teamId == 0)
        {
            return 1; // 红色补给站位置发送为1
        }
        else
        {
            return 4; // 蓝色补给站位置发送为4
        }
    }
}
