/*
 * Builds a four-tab header for the game monitor and shows one of four child panels at a time.
 * Start finds the panels, attaches a SoftwareVersionPanel to the software version panel and hides
 * it, then loads the tab prefab synchronously through Addressables. It creates one captioned tab
 * per index and wires each tab's button to OnItemClick. OnItemClick greys the previous tab,
 * highlights the clicked one and activates the matching panel. The two lists and selectedIndex
 * carry the tab state between clicks.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.UI;

public class GameMonitorHeader : MonoBehaviour
{
    GameObject gridItemPrefab;
    GameObject Networkmonitor;
    GameObject RCPackageVersion;
    GameObject HistoryException;
    GameObject SoftwareVersion;
    // Start is called before the first frame update
    void Start()
    {
        Networkmonitor = transform.Find("NetWorkMonitor").gameObject;
        RCPackageVersion = transform.Find("RCPackageVersion").gameObject;
        HistoryException = transform.Find("HistoryException").gameObject;
        SoftwareVersion = transform.Find("SoftwareVersion").gameObject;
        
        SoftwareVersion.AddComponent<SoftwareVersionPanel>();
        SoftwareVersion.SetActive(false);


        // WaitForCompletion blocks until the prefab is loaded, so the loop below can instantiate
        // it in the same call.
        gridItemPrefab = Addressables.LoadAssetAsync<GameObject>("ServerUI/GameMonitorItem").WaitForCompletion();

        // Overrides the field's initial 5; captions and panels exist only for indexes 0–3.
        itemCount = 4;
        Transform gridTransform = transform.Find("Header");

        for (int i = 0; i < itemCount; i++)
        {
            GameObject gridItem = Instantiate(gridItemPrefab, gridTransform);
            TMPro.TMP_Text textComponent = gridItem.GetComponentInChildren<TMPro.TMP_Text>();
            if (i == 0) 
            {
                textComponent.text = "网络监控";
            }
            else if(i == 1)
            {
                textComponent.text = "接收端大包";
            }
            else if (i == 2)
            {
                textComponent.text = "历史异常";
            }
            else if (i == 3)
            {
                textComponent.text = "软件版本";
            }

            Image underline = gridItem.transform.Find("Underline").GetComponent<Image>();
            itemTexts.Add(textComponent);
            itemUnderlines.Add(underline);

            // Every tab starts grey with no underline; OnItemClick then lights exactly one.
            textComponent.color = Color.gray;
            underline.enabled = false;

            Button button = gridItem.GetComponent<Button>();
            // Copies the loop variable so each listener captures its own index instead of the
            // single i shared by the whole loop.
            int index = i;
            button.onClick.AddListener(() => OnItemClick(index));
        }

        // Selects tab 0 once all tabs exist, which also decides the panels' initial visibility.
        if (itemCount > 0)
        {
            OnItemClick(0);
        }

        // The prefab handle is released only after all four tabs have been instantiated from it.
        Addressables.Release<GameObject>(gridItemPrefab);

    }
    void OnItemClick(int index)
    {
        // selectedIndex is -1 before the first selection, so there is no earlier tab to grey out.
        if (selectedIndex != -1)
        {
            itemTexts[selectedIndex].color = Color.gray;
            itemUnderlines[selectedIndex].enabled = false;
        }

        itemTexts[index].color = Color.white;
        itemUnderlines[index].enabled = true;
        selectedIndex = index;
        if (selectedIndex == 0) 
        {
            Networkmonitor.SetActive(true);
            RCPackageVersion.SetActive(false);
            HistoryException.SetActive(false);
            SoftwareVersion.SetActive(false);
        }
        else if(selectedIndex == 1)
        {
            Networkmonitor.SetActive(false);
            RCPackageVersion.SetActive(true);
            HistoryException.SetActive(false);
            SoftwareVersion.SetActive(false);
        }
        else if (selectedIndex == 2)
        {
            Networkmonitor.SetActive(false);
            RCPackageVersion.SetActive(false);
            SoftwareVersion.SetActive(false);
            // The history panel opens only when Utility allows exception records; otherwise tab 2
            // leaves all four panels hidden.
            if (Utility.IsDisPlayExceptionRecord())
            {
                HistoryException.SetActive(true);
            }
            else
            {
                HistoryException.SetActive(false);
            }
        }
        else if(selectedIndex == 3)
        {
            Networkmonitor.SetActive(false);
            RCPackageVersion.SetActive(false);
            HistoryException.SetActive(false);
            SoftwareVersion.SetActive(true);
        }
        Debug.Log("Clicked on item: " + index);
    }

    private int itemCount = 5;
    /// <summary>
    /// Parallel lists indexed by tab number, filled in creation order, so index i always pairs a
    /// caption with its underline.
    /// </summary>
    private List<TMPro.TMP_Text> itemTexts = new List<TMPro.TMP_Text>();
    private List<Image> itemUnderlines = new List<Image>();
    private int selectedIndex = -1;
}
