/*
 * Generic popup that shows a title and body text. Init must be called to find the child widgets
 * before it sets their text. Both close buttons destroy the popup, whose id is read from its own
 * PopAttribute, so one component serves any popup id.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class GlobalMessage : MonoBehaviour
{
    public void Init(string title,string content)
    {
        InitGameObject();
        Title.text = title;
        Content.text = content;
    }
    void InitGameObject()
    {
        Title = transform.Find("Title").GetComponent<TMP_Text>();
        Content = transform.Find("Content").GetComponent<TMP_Text>();
        Close = transform.Find("Close").GetComponent<Button>();
        CloseButton = transform.Find("CloseButton").GetComponent<Button>();
        Close.onClick.AddListener(OnClose);
        CloseButton.onClick.AddListener(OnClose);
    }
    void OnClose()
    {
        PopID uid = transform.GetComponent<PopAttribute>().uid;
        // Nothing happens when the pop manager is null or this popup is not visible.
        if (ServerUI.Instance.popManager != null)
        {
            if (ServerUI.Instance.popManager.IsVisible(uid))
            {
                ServerUI.Instance.popManager.DestroyPop(uid);
            }
        }
    }

    TMP_Text Title;
    TMP_Text Content;
    Button Close;
    Button CloseButton;
}
