using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// The pre-match check labels, one per line of StreamingAssets Config/CheckList.txt, the file that
/// CheckListWidget loads. Each change is written back to it at once.
/// </summary>
public class CheckList
{
    public static CheckList Instance { get; } = new CheckList();

    private string FilePath => Path.Combine(Application.streamingAssetsPath, "Config/CheckList.txt");

    public void CreateCheck(string label)
    {
        Change(labels => labels.Add(label));
    }

    public void EditContent(int id, string label)
    {
        Change(labels => labels[id] = label);
    }

    public void DeleteCheck(int id)
    {
        Change(labels => labels.RemoveAt(id));
    }

    private void Change(System.Action<List<string>> change)
    {
        List<string> labels = File.Exists(FilePath) ? new List<string>(File.ReadAllLines(FilePath)) : new List<string>();
        change(labels);
        Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
        File.WriteAllLines(FilePath, labels);
    }
}
