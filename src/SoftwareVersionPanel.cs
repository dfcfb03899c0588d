using TMPro;
using UnityEngine;

/// <summary>
/// The monitor's software version tab: this console's version.
/// </summary>
public class SoftwareVersionPanel : MonoBehaviour
{
    void Start()
    {
        transform.Find("Version").GetComponent<TextMeshProUGUI>().text = "版本 " + Application.version;
    }
}
