/*
 * Drives the checklist widget through clicks and typing and checks after each step that the rows
 * and the checklist file agree. The Scene base is built here with three lines of checklist text.
 * Rows are children of the scroll view's Content in file order, next to an entry named Add, so
 * three rows make four children. A row removed by Delete only leaves Content after Host.Frame,
 * because Destroy takes effect at the end of a frame.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class CheckListTests : Scene
{
    public CheckListTests() : base("甲\n乙\n丙\n")
    {
    }

    /// <summary>
    /// Rows are the children of this Content, so GetChild(i) is the row for line i of the file.
    /// </summary>
    static Transform Content => Find("ServerUI/CheckListWidget/ScrollRect/Viewport/Content").transform;

    /// <summary>
    /// Delete, Confirm, Cancel and the Label input are children of each row.
    /// </summary>
    static GameObject Row(int index, string child) => Content.GetChild(index).Find(child).gameObject;

    [Fact]
    public void AddEditDeleteWriteBackAndRenumber()
    {
        Assert.Equal("乙", Row(1, "Label").GetComponent<TMPro.TMP_InputField>().text);

        // The new row goes after the three existing rows, at index 3, and Confirm appends its text
        // as the fourth line.
        Host.Click("ServerUI/CheckListWidget/ScrollRect/Viewport/Content/Add/Button");
        Host.Type(Row(3, "Label"), "丁");
        Host.Click(Row(3, "Confirm"));
        Assert.Equal(new[] { "甲", "乙", "丙", "丁" }, File.ReadAllLines(CheckListFile));

        Host.Type(Row(1, "Label"), "乙二");
        Host.Click(Row(1, "Confirm"));
        Assert.Equal(new[] { "甲", "乙二", "丙", "丁" }, File.ReadAllLines(CheckListFile));

        Host.Click(Row(0, "Delete"));
        Host.Frame();
        Assert.Equal(new[] { "乙二", "丙", "丁" }, File.ReadAllLines(CheckListFile));
        Host.Click(Row(2, "Delete"));
        Host.Frame();
        Assert.Equal(new[] { "乙二", "丙" }, File.ReadAllLines(CheckListFile));
        Host.Click(Row(0, "Delete"));
        Host.Frame();
        Assert.Equal(new[] { "丙" }, File.ReadAllLines(CheckListFile));
        // Two children are the one remaining row and the Add entry.
        Assert.Equal(2, Content.childCount);
    }

    [Fact]
    public void CancelDropsUnsavedRowAndShowsAdd()
    {
        Host.Click("ServerUI/CheckListWidget/ScrollRect/Viewport/Content/Add/Button");
        // Add stays hidden while the unsaved row is open.
        Assert.False(Content.Find("Add").gameObject.activeSelf);
        Host.Click(Row(3, "Cancel"));
        Host.Frame();
        Assert.True(Content.Find("Add").gameObject.activeSelf);
        // Four children are the three saved rows and Add, so the cancelled row is gone and the
        // file is unchanged.
        Assert.Equal(4, Content.childCount);
        Assert.Equal(new[] { "甲", "乙", "丙" }, File.ReadAllLines(CheckListFile));
    }
}

public class EmptyCheckListTests : Scene
{
    public EmptyCheckListTests() : base("")
    {
    }

    [Fact]
    public void EmptyOrMissingFileIsLogged()
    {
        Assert.Contains("CheckList的txt文件为空", log.ToString());
        File.Delete(CheckListFile);
        // Reset drops the whole scene so that Host.Start builds it again, now with no checklist
        // file at all.
        EngineLoop.Reset();
        Host.Start("localhost", server.Port);
        Assert.Contains("CheckListPath路径无效", log.ToString());
    }
}
