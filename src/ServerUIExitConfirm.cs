/*
 * Confirmation popup for leaving the judge client. Confirm posts a CloseConnectEvent when a login
 * time is recorded, logs the exit, and switches the app state to the user login page in game model
 * 1 or to match selection otherwise. Close and Cancel only destroy the ServerUIExit popup if it is
 * visible.
 */
using UnityEngine;
using UnityEngine.UI;

public class ServerUIExitConfirm : MonoBehaviour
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
        Confirm.onClick.AddListener(OnServerUIExit);
        Close.onClick.AddListener(OnClose);
        Cancel.onClick.AddListener(OnClose);
    }
    /// <summary>
    /// Confirm does not call OnClose itself.
    /// </summary>
    void OnServerUIExit()
    {
        // Only a positive app_login_time leads to a close event; the state change below runs
        // either way.
        if(App.Instance.app_login_time>0) 
        {
            CloseConnectEvent closeConnectEvent = new CloseConnectEvent();
            App.Instance.PostEvent(closeConnectEvent);
        }
        Debuger.Log(DebugLogEnum.JUDGE, "退出裁判端");
        if (MatchConfig.Instance.GameModel == 1) 
        {
            App.Instance.SetState(eAppState.UserLoginPage);
        }
        else
        {
            App.Instance.SetState(eAppState.SelectMatch);
        }

    }
    void OnClose()
    {
        if (ServerUI.Instance.popManager != null)
        {
            if (ServerUI.Instance.popManager.IsVisible(PopID.ServerUIExit))
            {
                ServerUI.Instance.popManager.DestroyPop(PopID.ServerUIExit);
            }
        }
    }
    
    Button Confirm;
    Button Close;
    Button Cancel;
}
