using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row of the check list: a label input with Confirm, Cancel and Delete. id is the row's place
/// in CheckListWidget's list. A row not yet saved has no Delete, and Cancel drops it.
/// </summary>
public class CheckRec : MonoBehaviour
{
    public int id;
    private GameObject widget;
    private string savedLabel;
    private TMP_InputField Label;
    private Button Confirm;
    private Button Cancel;
    private Button Delete;

    public void Init(int _id, GameObject _widget)
    {
        id = _id;
        widget = _widget;
        Label = transform.Find("Label").GetComponent<TMP_InputField>();
        Confirm = transform.Find("Confirm").GetComponent<Button>();
        Cancel = transform.Find("Cancel").GetComponent<Button>();
        Delete = transform.Find("Delete").GetComponent<Button>();
        Confirm.onClick.AddListener(OnConfirm);
        Cancel.onClick.AddListener(OnCancel);
        Delete.onClick.AddListener(OnDelete);
        Delete.gameObject.SetActive(false);
    }

    public void LoadCheckList(string label)
    {
        savedLabel = label;
        Label.text = label;
        Delete.gameObject.SetActive(true);
    }

    private void OnConfirm()
    {
        widget.GetComponent<CheckListWidget>().AddCofirm(id, Label.text);
        LoadCheckList(Label.text);
    }

    private void OnCancel()
    {
        if (savedLabel != null)
        {
            Label.text = savedLabel;
            return;
        }
        widget.GetComponent<CheckListWidget>().AddCancel();
        Destroy(gameObject);
    }

    private void OnDelete()
    {
        widget.GetComponent<CheckListWidget>().Delete(id);
        Destroy(gameObject);
    }
}
