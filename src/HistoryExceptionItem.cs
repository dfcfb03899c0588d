/*
 * One row of the exception history list, bound to an absolute record index. Init finds the seven
 * text fields and fills them from ExceptionRecorcd, with end time and duration shown as dashes.
 * Update then refreshes every field from the same record each frame, so later changes to the
 * record appear in the row. Category texts come from the primary and secondary dictionaries, keyed
 * by the record's type and id.
 */
using UnityEngine;

public class HistoryExceptionItem : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // A stale index past the end of the list skips the refresh and keeps the last shown text.
        if(id >= ExceptionRecorcd.Instance.exceptionRecordItems.Count) 
        {
            return;
        }
        num.text = ExceptionRecorcd.Instance.exceptionRecordItems[id].nameID.ToString();
        this.first.text = ExceptionRecorcd.Instance.PrimarycategoryDic[ExceptionRecorcd.Instance.exceptionRecordItems[id].type];
        this.second.text = ExceptionRecorcd.Instance.SecondarycategoryDic[ExceptionRecorcd.Instance.exceptionRecordItems[id].id];
        this.three.text = ExceptionRecorcd.Instance.exceptionRecordItems[id].contenttext;
        this.start_time.text = ExceptionRecorcd.Instance.exceptionRecordItems[id].start_time.ToString(dateFormat);
        // End time and duration are shown only once time_diff is non-null; until then both stay as
        // dashes.
        if (ExceptionRecorcd.Instance.exceptionRecordItems[id].time_diff != null)
        {
            end_time.text = ExceptionRecorcd.Instance.exceptionRecordItems[id].end_time.ToString(dateFormat);
            cost_time.text = ExceptionRecorcd.Instance.exceptionRecordItems[id].time_diff;
        }
        else 
        {
            end_time.text = "-";
            cost_time.text = "-";
        }
    }    
    public void Init(int _id)
    {
        // The index into the whole record list, not the row's position on its page, so it must be
        // set before Update reads it.
        id = _id;
        num = transform.Find("num").GetComponent<TMPro.TextMeshProUGUI>();
        first = transform.Find("first").GetComponent<TMPro.TextMeshProUGUI>();
        second = transform.Find("second").GetComponent<TMPro.TextMeshProUGUI>();
        three = transform.Find("three").GetComponent<TMPro.TextMeshProUGUI>();
        start_time = transform.Find("start_time").GetComponent<TMPro.TextMeshProUGUI>();
        end_time = transform.Find("end_time").GetComponent<TMPro.TextMeshProUGUI>();
        cost_time = transform.Find("cost_time").GetComponent<TMPro.TextMeshProUGUI>();
        num.text = ExceptionRecorcd.Instance.exceptionRecordItems[id].nameID.ToString();
        first.text = ExceptionRecorcd.Instance.PrimarycategoryDic[ExceptionRecorcd.Instance.exceptionRecordItems[id].type];
        second.text = ExceptionRecorcd.Instance.SecondarycategoryDic[ExceptionRecorcd.Instance.exceptionRecordItems[id].id];
        three.text = ExceptionRecorcd.Instance.exceptionRecordItems[id].contenttext;
        start_time.text = ExceptionRecorcd.Instance.exceptionRecordItems[id].start_time.ToString(dateFormat);
        end_time.text = "-";
        cost_time.text = "-";
    }
    TMPro.TextMeshProUGUI num, first, second, three, start_time, end_time, cost_time;

    private int id;
    /// <summary>
    /// HH gives 24-hour time.
    /// </summary>
    private const string dateFormat = "yyyy-MM-dd HH:mm:ss";
    
}
