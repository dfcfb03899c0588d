/*
 * Checks the monitor header's four tabs and the exception history pages. Records are added
 * straight to the ExceptionRecorcd singleton, and a frame is played so the open page shows them.
 * The history shows 50 records per page, numbered from the oldest. It opens on the last page and
 * moves to a new last page only while the last page is shown.
 */
using UnityEngine;
using Xunit;

public class MonitorTests : Scene
{
    const string Monitor = "ServerUI/GameMonitorHeader/";
    const string History = Monitor + "HistoryException/";

    /// <summary>
    /// The record singleton outlives a test, so it is emptied first. The display setting is turned
    /// on so that tab 2 shows the history.
    /// </summary>
    public MonitorTests()
    {
        ExceptionRecorcd.Instance.exceptionRecordItems.Clear();
        app.m_settings.isDisplayExceptionRecord = true;
    }

    static void Tab(int index)
    {
        // Clicks the tab at this index of Header, then plays a frame so the panels switch.
        Host.Click(Find(Monitor + "Header").transform.GetChild(index).gameObject);
        Host.Frame();
    }

    static void AddRecords(int count)
    {
        for (int i = 0; i < count; i++)
        {
            // Every record has the same type and state, so the rows differ only by number and
            // time.
            ExceptionRecorcd.Instance.AddRecord(ExceptionRecorcd.TechCoreType, (int)TechCoreExceptionType.Offline, "红方科技核心");
        }
    }

    static int Rows => Find(History + "Scroll View/Viewport/Content").transform.childCount;

    [Fact]
    public void TabsShowOnePanelAndVersion()
    {
        Assert.Equal(4, Find(Monitor + "Header").transform.childCount);
        Assert.True(Find(Monitor + "NetWorkMonitor").activeSelf);
        Tab(3);
        Assert.False(Find(Monitor + "NetWorkMonitor").activeSelf);
        Assert.Equal("版本 " + Application.version, Text(Monitor + "SoftwareVersion/Version"));
        Tab(1);
        Assert.True(Find(Monitor + "RCPackageVersion").activeSelf);
        Assert.False(Find(Monitor + "SoftwareVersion").activeSelf);
        Tab(2);
        Assert.True(Find(Monitor + "HistoryException").activeSelf);

        app.m_settings.isDisplayExceptionRecord = false;
        // Tab 0 first, then tab 2 again, selects the history tab anew with the setting now off,
        // and its panel stays hidden.
        Tab(0);
        Tab(2);
        Assert.False(Find(Monitor + "HistoryException").activeSelf);
    }

    [Fact]
    public void HistoryPagesFiftyRecordsAndFollowsNewOnLastPage()
    {
        // 120 records make pages of 50, 50 and 20. Page 3 is shown first, and its first row is
        // record 101.
        AddRecords(120);
        Tab(2);
        Assert.Equal("3", Text(History + "SumPageNum"));
        Assert.Equal("3", Text(History + "CurPageNum"));
        Assert.Equal(20, Rows);
        Transform first = Find(History + "Scroll View/Viewport/Content").transform.GetChild(0);
        Assert.Equal("101", first.Find("num").GetComponent<TMPro.TMP_Text>().text);
        Assert.Equal("场地道具离线", first.Find("second").GetComponent<TMPro.TMP_Text>().text);
        // "-" marks a record that is still open.
        Assert.Equal("-", first.Find("end_time").GetComponent<TMPro.TMP_Text>().text);

        Host.Click(History + "PrePageBtn");
        Host.Frame();
        Assert.Equal("2", Text(History + "CurPageNum"));
        Assert.Equal(50, Rows);
        Host.Click(History + "NextPageBtn");
        // Two clicks from page 2 stay on page 3, since no page follows the last.
        Host.Click(History + "NextPageBtn");
        Host.Frame();
        Assert.Equal("3", Text(History + "CurPageNum"));
        Host.Click(History + "FirstPageBtn");
        Host.Frame();
        Assert.Equal("1", Text(History + "CurPageNum"));
        // While page 1 is shown, a new record does not move the view.
        AddRecords(1);
        Host.Frame();
        Assert.Equal("1", Text(History + "CurPageNum"));
        Host.Click(History + "LastPageBtn");
        Host.Frame();
        // 121 records leave 21 on page 3.
        Assert.Equal(21, Rows);

        // 151 records need a fourth page holding 1 row. The view follows it because the last page
        // was shown.
        AddRecords(30);
        Host.Frame();
        Assert.Equal("4", Text(History + "CurPageNum"));
        Assert.Equal(1, Rows);
    }

    [Fact]
    public void ClosedRecordShowsEndTime()
    {
        AddRecords(1);
        Tab(2);
        ExceptionRecorcd.Instance.CloseRecord(ExceptionRecorcd.TechCoreType, (int)TechCoreExceptionType.Offline);
        Host.Frame();
        // The record is closed within the same second it was opened, so its duration reads zero.
        Assert.Equal("00:00:00", Text(History + "Scroll View/Viewport/Content/HistoryExceptionItem/cost_time"));
        Assert.NotEqual("-", Text(History + "Scroll View/Viewport/Content/HistoryExceptionItem/end_time"));
    }

    [Fact]
    public void PageInputClampsAndLogsEmptyOrNonNumeric()
    {
        AddRecords(120);
        Tab(2);
        // "0" clamps up to page 1 and "999" clamps down to page 3. Empty and non-numeric input are
        // only logged and leave page 3 as it was.
        foreach ((string typed, string page) in new[] { ("0", "1"), ("999", "3"), ("", "3"), ("abc", "3") })
        {
            Host.Click(History + "CurPageNum");
            // Clicking the page number hides it while PageNumInput takes the typed page.
            Assert.False(Find(History + "CurPageNum").activeSelf);
            Host.Type(History + "PageNumInput", typed);
            Assert.Equal(page, Text(History + "CurPageNum"));
            Assert.True(Find(History + "CurPageNum").activeSelf);
        }
        Assert.Contains("页面跳转输入数字为空", log.ToString());
        Assert.Contains("页面跳转输入异常数字abc", log.ToString());
    }
}
