/*
 * Shows an editable list of check labels. On Start it reads Config/CheckList.txt under
 * StreamingAssets, one label per line, and spawns a "ServerUI/CheckRec" row for each line through
 * Addressables. The Add button spawns a blank row. curNum counts the rows that are committed and
 * is the id handed to the next row. Rows report back through AddCofirm, AddCancel and Delete,
 * which forward the change to CheckList.Instance. The Add row is kept as the last sibling and is
 * hidden while an uncommitted row is open.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.UI;

public class CheckListWidget : MonoBehaviour
{
    private Button Add;
    private Transform Content;
    List<GameObject> list = new List<GameObject>();
    List<string> InitLabel = new List<string>();
    int curNum = 0;
    GameObject curObj;
    string filePath;
    // Start is called before the first frame update
    void Start()
    {
        InitGameObject();
        filePath = Path.Combine(Application.streamingAssetsPath, "Config/CheckList.txt");
        LoadCheckList();
        Add.onClick.AddListener(OnAddCheck);
    }

    // Update is called once per frame
    void Update()
    {

    }

    void InitGameObject()
    {
        Content = this.transform.Find("ScrollRect/Viewport/Content");
        Add = this.transform.Find("ScrollRect/Viewport/Content/Add/Button").GetComponent<Button>();
    }

    void OnAddCheck()
    {
        // The new row gets id curNum, which is one past the last committed id. It is not counted
        // or added to list until AddCofirm runs. curObj remembers it for that call.
        Addressables.InstantiateAsync("ServerUI/CheckRec").Completed += (obj) =>
        {
            GameObject recObj = obj.Result;
            recObj.transform.SetParent(Content);
            recObj.GetComponent<CheckRec>().Init(curNum, gameObject);
            curObj = recObj;
            Add.transform.parent.SetAsLastSibling();
            Add.transform.parent.gameObject.SetActive(false);
        };
    }

    void LoadCheckList()
    {
        CheckListClear();
        //加载CheckList,txt文件存储格式
        //       label1
        //       label2
        //       label3...
        if (!File.Exists(filePath))
        {
            Debuger.Log(DebugLogEnum.JUDGE, "CheckListPath路径无效");
            return;
        }

        try
        {
            string[] lines = File.ReadAllLines(filePath);
            if (lines.Length > 0)
            {
                foreach (string line in lines)
                {
                    InitLabel.Add(line);
                    // Instantiation is asynchronous, so curNum is read when each callback
                    // completes, not when its loop pass starts. The Nth callback to finish takes
                    // id N and text lines[N]. For three lines, the callbacks give ids 0, 1 and 2
                    // in completion order, leaving curNum at 3.
                    Addressables.InstantiateAsync("ServerUI/CheckRec").Completed += (obj) =>
                    {
                        GameObject recObj = obj.Result;
                        recObj.transform.SetParent(Content);
                        recObj.GetComponent<CheckRec>().Init(curNum, gameObject);
                        curObj = recObj;
                        Add.transform.parent.SetAsLastSibling();
                        Add.transform.parent.gameObject.SetActive(false);
                        recObj.GetComponent<CheckRec>().LoadCheckList(lines[curNum]);
                        curNum++;
                        list.Add(curObj);
                        // Loaded rows count as committed at once, so the Add row is shown again
                        // straight after the hide above.
                        Add.transform.parent.gameObject.SetActive(true);
                    };
                }
            }
            else
            {
                Debuger.Log(DebugLogEnum.JUDGE, "CheckList的txt文件为空");
            }
        }
        catch (System.Exception ex)
        {
            Debuger.Warning(DebugLogEnum.JUDGE, "CheckList读取异常{0},{1}", ex.Message, ex.StackTrace);
            return;
        }
    }

    /// <summary>
    /// Resets the counter and destroys the spawned rows. The null test skips entries whose
    /// GameObject is already destroyed.
    /// </summary>
    void CheckListClear()
    {
        InitLabel.Clear();
        curNum = 0;
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] != null)
            {
                GameObject.Destroy(list[i]);
            }
        }
        list.Clear();
    }

    public void AddCofirm(int id, string label)
    {
        // An id below curNum belongs to a row that is already committed, so it is treated as an
        // edit. Otherwise it is the pending new row. For example, with curNum at 3, confirming row
        // 3 commits curObj and raises curNum to 4.
        if (id < curNum)
        {
            CheckList.Instance.EditContent(id, label);
        }
        else
        {
            curNum++;
            list.Add(curObj);
            Add.transform.parent.gameObject.SetActive(true);
            CheckList.Instance.CreateCheck(label);
        }
    }

    public void AddCancel()
    {
        Add.transform.parent.gameObject.SetActive(true);
    }

    public void Delete(int num)
    {
        CheckList.Instance.DeleteCheck(num);
        // num is used both as the CheckList index and as the list position, so row ids must match
        // their positions in list. UpdateListId keeps that true: after deleting 1 from ids 0..3,
        // the rows left as 0, 2, 3 become 0, 1, 2.
        list.RemoveAt(num);
        curNum--;
        UpdateListId(num);
    }

    void UpdateListId(int num)
    {
        for (int i = 0; i < list.Count; i++)
        {
            list[i].GetComponent<CheckRec>().id = list[i].GetComponent<CheckRec>().id > num ? list[i].GetComponent<CheckRec>().id - 1 : list[i].GetComponent<CheckRec>().id;
        }
    }



}
