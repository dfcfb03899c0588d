/*
 * Confirmation popup for clearing all system notifications. Start finds three child buttons.
 * Confirm clears the notifications through ServerUI, logs the action and then closes the popup,
 * while Close and Cancel only close it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ClearNotifyConfirm : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        InitGameObject();
    }
    void InitGameObject()
    {
        Confirm = transform.Find("Confirm").GetComponent<Button>();
        Close = transform.Find("Close").GetComponent<Button>();
        Cancel = transform.Find("Cancel").GetComponent<Button>();
        Confirm.onClick.AddListener(OnClearNotify);
        Close.onClick.AddListener(OnClose);
        Cancel.onClick.AddListener(OnClose);
    }
    // Update is called once per frame
    void Update()
    {
    
    }
    void OnClearNotify()
    {
        ServerUI.Instance.ClearSystemNotify();
        Debuger.Log(DebugLogEnum.JUDGE, "清除所有信息");
        OnClose();
    }
    void OnClose()
    {
        // Closing does nothing when the pop manager is null or the ServerUIClearNotify popup is
        // not visible, so calling it twice is harmless.
        if (ServerUI.Instance.popManager != null)
        {
            if (ServerUI.Instance.popManager.IsVisible(PopID.ServerUIClearNotify))
            {
                ServerUI.Instance.popManager.DestroyPop(PopID.ServerUIClearNotify);
            }
        }
    }

    Button Confirm;
    Button Close;
    Button Cancel;
}
