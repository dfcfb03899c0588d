using TMPro;
using UnityEngine;

/// <summary>
/// One row of the rune panel's armor query: the armor module and its life state. Module 0 is the
/// row that says no armor answered.
/// </summary>
public class ArmorStatus : MonoBehaviour
{
    private TextMeshProUGUI ModuleId;
    private TextMeshProUGUI LifeState;

    public void Init(int moduleId, int lifeState)
    {
        ModuleId = transform.Find("ModuleId").GetComponent<TextMeshProUGUI>();
        LifeState = transform.Find("LifeState").GetComponent<TextMeshProUGUI>();
        if (moduleId == 0)
        {
            ModuleId.text = "无装甲";
            LifeState.text = "";
        }
        else
        {
            ModuleId.text = "装甲" + moduleId.ToString();
            LifeState.text = lifeState.ToString();
        }
    }

    /// <summary>
    /// The compact form: module and life state on one line.
    /// </summary>
    public void InitSmallShow()
    {
        ModuleId.text += " " + LifeState.text;
        LifeState.gameObject.SetActive(false);
    }
}
