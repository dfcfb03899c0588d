/*
 * Confirmation dialog holding one GM order string. InitGameObject must run before SetTitle, since
 * Title is only looked up there. Confirm sends the stored order when it is neither null nor empty,
 * then hides the sibling "RightClickPanel" and the dialog. Cancel hides only the dialog.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class RobotSecondConfirm : MonoBehaviour
{
    TMP_Text Title;
    private Button Cancel;
    private Button Confirm;
    private string gm;

    public void InitGameObject()
    {
        Title = this.transform.Find("Title").GetComponent<TMP_Text>();
        Cancel = this.transform.Find("Cancel").GetComponent<Button>();
        Confirm = this.transform.Find("Confirm").GetComponent<Button>();
        Cancel.onClick.AddListener(OnCancel);
        Confirm.onClick.AddListener(OnConfirm);

    }

    public void SetTitle(string title)
    {
        Title.text = title;
    }

    public void SetGm(string _gm)
    {
        gm = _gm;
    }

    private void OnCancel()
    {
        this.gameObject.SetActive(false);
    }

    private void OnConfirm()
    {
        // With gm unset or empty, Confirm still closes both panels without sending anything.
        if (gm != null && gm != "")
        {
            Utility.JudgeSendGMOrder(gm);
        }
        transform.parent.Find("RightClickPanel").gameObject.SetActive(false);
        this.gameObject.SetActive(false);
    }


}
