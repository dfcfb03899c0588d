using System;
using System.Collections.Generic;

/// <summary>
/// The device exception records that the history tab pages through. A record stays open
/// (time_diff null) until its fault is closed; adding and closing a record post
/// ExceptionRecorcdUpdateEvent.
/// </summary>
public class ExceptionRecorcd
{
    public static ExceptionRecorcd Instance { get; } = new ExceptionRecorcd();

    /// <summary>The record type of the tech core's faults, whose ids are TechCoreExceptionType.</summary>
    public const int TechCoreType = 1;

    public List<ExceptionRecordItem> exceptionRecordItems = new List<ExceptionRecordItem>();
    public Dictionary<int, string> PrimarycategoryDic = new Dictionary<int, string> { { TechCoreType, "科技核心" } };
    public Dictionary<int, string> SecondarycategoryDic = new Dictionary<int, string>();

    public class ExceptionRecordItem
    {
        public int nameID;
        public int type;
        public int id;
        public string contenttext;
        public DateTime start_time;
        public DateTime end_time;
        public string time_diff;
    }

    private ExceptionRecorcd()
    {
        foreach (KeyValuePair<TechCoreExceptionType, string> description in TechCoreExceptionTypeString.ExceptionDescriptions)
        {
            SecondarycategoryDic[(int)description.Key] = description.Value;
        }
    }

    public void AddRecord(int type, int id, string contenttext)
    {
        exceptionRecordItems.Add(new ExceptionRecordItem { nameID = exceptionRecordItems.Count + 1, type = type, id = id, contenttext = contenttext, start_time = DateTime.Now });
        App.Instance.PostEvent(new ExceptionRecorcdUpdateEvent());
    }

    /// <summary>
    /// Closes the open record of that fault, if there is one.
    /// </summary>
    public void CloseRecord(int type, int id)
    {
        ExceptionRecordItem item = exceptionRecordItems.FindLast(r => r.type == type && r.id == id && r.time_diff == null);
        if (item == null)
        {
            return;
        }
        item.end_time = DateTime.Now;
        item.time_diff = (item.end_time - item.start_time).ToString(@"hh\:mm\:ss");
        App.Instance.PostEvent(new ExceptionRecorcdUpdateEvent());
    }
}
