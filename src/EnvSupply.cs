/*
 * Drives one supply-station tile in a device list. The tile shows a team's connection and state
 * from App.Instance.supplies[teamId] and opens that team's detail panel on the parent
 * EnvDeviceControlPanel. Init must set teamId before Start, because Start picks the icon and name
 * from it and the default 0 means red.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class EnvSupply : MonoBehaviour
{
    private Image icon;
    private TextMeshProUGUI Name;
    private TextMeshProUGUI supply_status;
    private Button OpenPanel;
    private EnvDeviceControlPanel envDeviceControl;
    private int teamId;

    private void Start()
    {
        Name = transform.Find("name").GetComponent<TextMeshProUGUI>();
        supply_status = transform.Find("state").GetComponent<TextMeshProUGUI>();
        icon = transform.Find("icon").GetComponent<Image>();
        icon.sprite = teamId == 0 ? SpriteManager.Get("ServerUI_RedSupply") : SpriteManager.Get("ServerUI_BlueSupply");
        Name.text = teamId == 0 ? "红补给站" : "蓝补给站";
        OpenPanel = this.GetComponent<Button>();
        OpenPanel.onClick.AddListener(OnOpenPanel);
        envDeviceControl = transform.parent.gameObject.GetComponent<EnvDeviceControlPanel>();
    }

    /// <summary>
    /// Runs every frame, so the offline look is reapplied continuously and the team's detail panel
    /// is forced shut as long as the station stays disconnected.
    /// </summary>
    private void Update()
    {
        if(App.Instance.app_login_time <= 0 || App.Instance.supplies[teamId].Connect != 1)
        {
            UpdateOffline();
        }
        else
        {
            UpdateOnline();
        }
    }

    private void UpdateOffline()
    {
        supply_status.text = "";
        this.OpenPanel.interactable = false;
        icon.color = new Color(1, 1, 1, 0.3f);
        Name.gameObject.SetActive(false);
        if (teamId == 0)
        {
            envDeviceControl.RedSupplyPanel.gameObject.SetActive(false);
        }
        else envDeviceControl.BlueSupplyPanel.gameObject.SetActive(false);
    }


    private void UpdateOnline()
    {
        this.OpenPanel.interactable = true;
        icon.color = new Color(1, 1, 1, 1);
        Name.gameObject.SetActive(true);
        // States outside the four listed leave the previous status text in place. In the reload
        // state, a ReadyBox of 36 or more reads as loading complete, while 35 still reads as
        // loading.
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
    }

    /// <summary>
    /// Closes every panel on the parent first, so only this team's panel ends up open.
    /// </summary>
    private void OnOpenPanel()
    {
        if (App.Instance.app_login_time <= 0 || App.Instance.supplies[teamId].Connect != 1)
        {
            return;
        }
        envDeviceControl.CloseAllPanel();
        if (teamId == 0)
        {
            envDeviceControl.RedSupplyPanel.gameObject.SetActive(true);
        }
        else envDeviceControl.BlueSupplyPanel.gameObject.SetActive(true);
    }

    public void Init(int team_id)
    {
        teamId = team_id;
    }
}
