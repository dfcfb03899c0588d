using System;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Threading;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The host's part, which the engine would play: it builds the scene that the scripts expect,
/// connects App to the judge server, runs frames and hands on pointer clicks and typed text.
/// </summary>
public static class Host
{
    private static readonly Stopwatch clock = Stopwatch.StartNew();
    private static double lastFrame;

    /// <summary>
    /// An object for each scripted panel, under ServerUI; then App connects and a frame runs.
    /// </summary>
    public static void Start(string host, int port)
    {
        GameObject serverUI = new GameObject("ServerUI");
        serverUI.AddComponent<ServerUI>();
        Add<EnvDeviceControlPanel>(serverUI, "EnvDeviceControlPanel");
        Add<GameMonitorHeader>(serverUI, "GameMonitorHeader");
        Add<HistoryException>(serverUI, "GameMonitorHeader/HistoryException");
        Add<ClientSubprogress>(serverUI, "ClientSubprogress");
        Add<CheckListWidget>(serverUI, "CheckListWidget");
        Add<BGMusicSetting>(serverUI, "BGMusicSetting");
        Add<BigBulletDetectionWidget>(serverUI, "BigBulletDetection");
        App.Instance.Connect(host, port);
        Frame();
    }

    private static void Add<T>(GameObject root, string path) where T : Component
    {
        root.transform.Find(path).gameObject.AddComponent<T>();
    }

    /// <summary>
    /// One frame, whose deltaTime is the real time since the last one.
    /// </summary>
    public static void Frame()
    {
        double now = clock.Elapsed.TotalSeconds;
        EngineLoop.Frame((float)(now - lastFrame));
        lastFrame = now;
    }

    /// <summary>
    /// Frames in real time, so that the server's replies arrive.
    /// </summary>
    public static void Wait(double seconds)
    {
        double end = clock.Elapsed.TotalSeconds + seconds;
        while (clock.Elapsed.TotalSeconds < end)
        {
            Thread.Sleep(20);
            Frame();
        }
    }

    /// <summary>
    /// A pointer click as the engine sends it: to each click handler of an active object.
    /// </summary>
    public static void Click(string path, PointerEventData.InputButton button = PointerEventData.InputButton.Left)
    {
        Click(GameObject.Find(path), button);
    }

    public static void Click(GameObject target, PointerEventData.InputButton button = PointerEventData.InputButton.Left)
    {
        if (!target.activeInHierarchy)
        {
            return;
        }
        PointerEventData eventData = new PointerEventData { button = button };
        foreach (IPointerClickHandler handler in target.GetComponents<IPointerClickHandler>())
        {
            handler.OnPointerClick(eventData);
        }
    }

    /// <summary>
    /// Text typed into an active input field, then Enter.
    /// </summary>
    public static void Type(string path, string text)
    {
        Type(GameObject.Find(path), text);
    }

    public static void Type(GameObject target, string text)
    {
        if (!target.activeInHierarchy)
        {
            return;
        }
        TMP_InputField field = target.GetComponent<TMP_InputField>();
        field.text = text;
        field.onSubmit.Invoke(text);
        field.onEndEdit.Invoke(text);
    }

    public static void Slide(string path, float value)
    {
        GameObject.Find(path).GetComponent<Slider>().value = value;
    }

    /// <summary>
    /// The texts shown under the path, one line each.
    /// </summary>
    public static void Show(string path)
    {
        Show(GameObject.Find(path).transform, path);
    }

    private static void Show(Transform transform, string path)
    {
        if (!transform.gameObject.activeSelf)
        {
            return;
        }
        foreach (TMP_Text text in transform.gameObject.GetComponents<TMP_Text>())
        {
            Console.WriteLine(path + " = " + text.text);
        }
        foreach (TMP_InputField field in transform.gameObject.GetComponents<TMP_InputField>())
        {
            Console.WriteLine(path + " = " + field.text);
        }
        for (int i = 0; i < transform.childCount; i++)
        {
            Show(transform.GetChild(i), path + "/" + transform.GetChild(i).gameObject.name);
        }
    }

    /// <summary>
    /// A judge server report played by hand: the field at the dotted path from App.Instance,
    /// through public fields and array indexes, takes the value converted to its type.
    /// </summary>
    public static void Set(string path, string value)
    {
        object owner = App.Instance;
        string[] names = path.Split('.');
        for (int i = 0; i < names.Length; i++)
        {
            Array array = owner as Array;
            int index = array != null ? int.Parse(names[i], CultureInfo.InvariantCulture) : 0;
            FieldInfo field = array != null ? null : owner.GetType().GetField(names[i]);
            if (i < names.Length - 1)
            {
                owner = array != null ? array.GetValue(index) : field.GetValue(owner);
            }
            else if (array != null)
            {
                array.SetValue(Convert.ChangeType(value, array.GetType().GetElementType(), CultureInfo.InvariantCulture), index);
            }
            else
            {
                field.SetValue(owner, Convert.ChangeType(value, field.FieldType, CultureInfo.InvariantCulture));
            }
        }
    }

    /// <summary>
    /// One line of host input: click, rclick, type, slide, wait, show or set.
    /// </summary>
    public static void Run(string line)
    {
        string[] words = line.Split(' ', 3);
        switch (words[0])
        {
            case "click":
                Click(words[1]);
                break;
            case "rclick":
                Click(words[1], PointerEventData.InputButton.Right);
                break;
            case "type":
                Type(words[1], words.Length > 2 ? words[2] : "");
                break;
            case "slide":
                Slide(words[1], float.Parse(words[2], CultureInfo.InvariantCulture));
                break;
            case "wait":
                Wait(double.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            case "show":
                Show(words[1]);
                break;
            case "set":
                Set(words[1], words[2]);
                break;
            default:
                Console.WriteLine("unknown command: " + line);
                break;
        }
        Frame();
    }
}
