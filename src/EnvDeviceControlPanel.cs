/*
 * Finds each panel under this object by its child name and keeps it in a public field, gives the
 * red and blue tiles and panels their team, wires the Rune button, and hides every panel last. The
 * rune panel's opener closes the rest first.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Parent of the device tiles and their panels. At Awake it hands each tile and panel its team (0
/// red, 1 blue) and hides the panels; only one panel is open at a time.
/// </summary>
public class EnvDeviceControlPanel : MonoBehaviour
{
    public EnvSupplyPanel RedSupplyPanel;
    public EnvSupplyPanel BlueSupplyPanel;
    public GameObject RedTechCorePanel;
    public GameObject BlueTechCorePanel;
    public EnvRunePanel RunePanel;

    void Awake()
    {
        // The five panel fields are filled before the Init calls and before CloseAllPanel, which
        // uses all five; a child missing under these names throws here.
        RedSupplyPanel = transform.Find("RedSupplyPanel").GetComponent<EnvSupplyPanel>();
        BlueSupplyPanel = transform.Find("BlueSupplyPanel").GetComponent<EnvSupplyPanel>();
        RedTechCorePanel = transform.Find("RedTechCorePanel").gameObject;
        BlueTechCorePanel = transform.Find("BlueTechCorePanel").gameObject;
        RunePanel = transform.Find("RunePanel").GetComponent<EnvRunePanel>();

        transform.Find("RedSupply").GetComponent<EnvSupply>().Init(0);
        transform.Find("BlueSupply").GetComponent<EnvSupply>().Init(1);
        RedSupplyPanel.Init(0);
        BlueSupplyPanel.Init(1);
        transform.Find("RedTechCore").GetComponent<EnvTechCore>().Init(0);
        transform.Find("BlueTechCore").GetComponent<EnvTechCore>().Init(1);
        RedTechCorePanel.GetComponent<EnvTechCorePanel>().Init(0);
        BlueTechCorePanel.GetComponent<EnvTechCorePanel>().Init(1);
        RunePanel.Init();
        transform.Find("Rune").GetComponent<Button>().onClick.AddListener(OnOpenRunePanel);
        // This comes after every Init, so each panel starts hidden once its Init has run.
        CloseAllPanel();
    }

    private void OnOpenRunePanel()
    {
        // Hiding all five first keeps a supply or tech core panel from staying open beside the
        // rune panel.
        CloseAllPanel();
        RunePanel.gameObject.SetActive(true);
    }

    public void CloseAllPanel()
    {
        RedSupplyPanel.gameObject.SetActive(false);
        BlueSupplyPanel.gameObject.SetActive(false);
        RedTechCorePanel.SetActive(false);
        BlueTechCorePanel.SetActive(false);
        RunePanel.gameObject.SetActive(false);
    }
}
