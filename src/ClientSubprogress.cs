/*
 * Shows which robots have restarted each of five subprocesses. Every frame, Update walks App's
 * list of robots with clients, reads each user's restart counters and appends that robot's short
 * label to the text for every counter above zero. The ClearRecord button only sends a GM order
 * through Utility and does not touch the texts.
 */
using UnityEngine;
using UnityEngine.UI;
public class ClientSubprogress : MonoBehaviour
{
    void Start()
    {
        videorecord = transform.Find("videorecord").GetComponent<TMPro.TextMeshProUGUI>();
        marker = transform.Find("marker").GetComponent<TMPro.TextMeshProUGUI>();
        daemon = transform.Find("daemon").GetComponent<TMPro.TextMeshProUGUI>();
        rc = transform.Find("rc").GetComponent<TMPro.TextMeshProUGUI>();
        ry = transform.Find("ry").GetComponent<TMPro.TextMeshProUGUI>();
        clear = transform.Find("ClearRecord").GetComponent<Button>();
        clear.onClick.AddListener(OnClearRecord);
    }
    void OnClearRecord()
    {
        Utility.JudgeSendGMOrder("-cls_ex");
    }

    // Update is called once per frame
    void Update()
    {
        // The five texts are rebuilt from empty each frame, so a robot leaves a column in the same
        // frame its counter drops back to zero.
        string videorecordtext = "", markertext = "", daemontext = "", rctext = "", rytext = "";
        foreach (int robotId in App.Instance.RobotWithClientIDList)
        {
            User user = App.Instance.FindUser_ByUID((ulong)robotId);
            videorecordtext += user.m_data.subprogressData.videorecord_restart_count > 0 ? GetRobotAbbreviation(robotId) : "";
            markertext += user.m_data.subprogressData.marker_restart_count > 0 ? GetRobotAbbreviation(robotId) : "";
            daemontext += user.m_data.subprogressData.daemon_restart_count > 0 ?  GetRobotAbbreviation(robotId) : "";
            rctext += user.m_data.subprogressData.rc_restart_count > 0 ? GetRobotAbbreviation(robotId) : "";
            rytext += user.m_data.subprogressData.yc_restart_count > 0 ? GetRobotAbbreviation(robotId) : "";
        }
        videorecord.text = videorecordtext;
        marker.text = markertext;
        daemon.text = daemontext;
        rc.text = rctext;
        ry.text = rytext;
    }
    /// <summary>
    /// Maps a robot id to a label with a trailing space, so the labels stay separated when
    /// concatenated. Ids 1–11 give "R&lt;id&gt; ", and ids 101–111 give "B&lt;id-100&gt; ", so 103
    /// becomes "B3 ".
    /// </summary>
    public string GetRobotAbbreviation(int robotid)
    {
        if (robotid >= 1 && robotid <= 11)
        {
            // 红色机器人
            return "R" + robotid.ToString() + " ";
        }
        else if (robotid >= 101 && robotid <= 111)
        {
            return "B" + (robotid - 100).ToString() + " ";
        }
        else
        {
            // Any id outside both ranges gives an empty string, so that robot never appears in any
            // column.
            return "";
        }
    }
    TMPro.TextMeshProUGUI videorecord, marker, daemon, rc, ry;
    Button clear;
}
