using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Root of the server UI: it owns the pop-up manager and the system notices, and its Exit and
/// ClearNotify buttons open their confirmations.
/// </summary>
public class ServerUI : MonoBehaviour
{
    public static ServerUI Instance;

    public PopManager popManager;
    public List<string> systemNotifyList = new List<string>();

    void Awake()
    {
        Instance = this;
        popManager = new PopManager(transform);
        transform.Find("Exit").GetComponent<Button>().onClick.AddListener(OnExit);
        transform.Find("ClearNotify").GetComponent<Button>().onClick.AddListener(OnClearNotify);
    }

    private void OnExit()
    {
        popManager.ShowPop<ServerUIExitConfirm>(PopID.ServerUIExit);
    }

    private void OnClearNotify()
    {
        popManager.ShowPop<ClearNotifyConfirm>(PopID.ServerUIClearNotify);
    }

    public void ClearSystemNotify()
    {
        systemNotifyList.Clear();
    }
}
