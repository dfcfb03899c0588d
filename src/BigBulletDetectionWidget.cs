/*
 * Drives an on/off switch for App.Instance.isBigBulletDetection. A click asks for the opposite of
 * the current flag by sending a "-setgolfcheck" GM order and leaves the flag itself unchanged.
 * Update redraws the switch every frame from App.Instance. While logged out it always shows the
 * off state. Once logged in it follows the flag. The switch is dimmed and not clickable when
 * logged out and during the Result and Team stages.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class BigBulletDetectionWidget : MonoBehaviour
{
    private Button SwitchButton;
    private Image SwitchButtonBg;
    private Image SwitchCircle;
    private TextMeshProUGUI SwitchTitle;
    // Start is called before the first frame update
    void Start()
    {
        SwitchButton = this.transform.Find("SwitchButton").GetComponent<Button>();
        SwitchButtonBg = this.transform.Find("SwitchButton").GetComponent<Image>();
        SwitchCircle = this.transform.Find("SwitchButton/SwitchCircle").GetComponent<Image>();
        SwitchTitle = this.transform.Find("Status").GetComponent<TextMeshProUGUI>();
        SwitchButton.onClick.AddListener(OnSwitch);
    }


    /// <summary>
    /// The order sent depends only on the flag's current value, so the switch moves only after
    /// App.Instance.isBigBulletDetection changes and Update redraws it. With the flag false,
    /// "-setgolfcheck 1" is sent; with it true, "-setgolfcheck 0".
    /// </summary>
    void OnSwitch()
    {
        if (!App.Instance.isBigBulletDetection)
        {
            Utility.JudgeSendGMOrder(string.Format("-setgolfcheck {0}", 1));
        }
        else
        {
            Utility.JudgeSendGMOrder(string.Format("-setgolfcheck {0}", 0));
        }
    }

    void Update()
    {
        // A login time of zero or less counts as logged out. The return skips the rest of Update,
        // so whatever the flag says, the title, the gray background and the knob at x = 2 are
        // forced back to the off look.
        if(App.Instance.app_login_time <= 0)
        {
            // Guarding on SwitchButton.enabled applies the alpha changes only when the state
            // changes, not on every frame.
            if(SwitchButton.enabled)
            {
                SwitchButton.enabled = false;
                SwitchTitle.alpha = 0.5f;
                SetImageAlpha(SwitchButtonBg, 0.5f);
                SetImageAlpha(SwitchCircle, 0.5f);
            }
            SwitchTitle.text = "关闭";
            SwitchButtonBg.sprite = SpriteManager.Get("ServerUI_SwitchBgGray");
            SwitchCircle.rectTransform.anchoredPosition = new Vector2(2f, -2f);
            return;
        }
        // Logged in but in the Result or Team stage goes to the else branch. There the switch is
        // dimmed to 0.5 alpha but still shows the real flag.
        if(App.Instance.app_login_time > 0 && App.Instance.progress != (int)GameStage.Result && App.Instance.progress != (int)GameStage.Team)
        {
            if (!SwitchButton.enabled)
            {
                SwitchButton.enabled = true;
                SwitchTitle.alpha = 1f;
                SetImageAlpha(SwitchButtonBg, 1f);
                SetImageAlpha(SwitchCircle, 1f);
            }

            if (App.Instance.isBigBulletDetection)
            {
                SwitchTitle.text = "开启";
                SwitchButtonBg.sprite = SpriteManager.Get("ServerUI_SwitchBgBlue");
                // The knob sits at x = 22 for on and x = 2 for off, with y = -2 in both cases.
                SwitchCircle.rectTransform.anchoredPosition = new Vector2(22f, -2f);
            }
            else
            {
                SwitchTitle.text = "关闭";
                SwitchButtonBg.sprite = SpriteManager.Get("ServerUI_SwitchBgGray");
                SwitchCircle.rectTransform.anchoredPosition = new Vector2(2f, -2f);
            }
        }
        else
        {
            if (SwitchButton.enabled)
            {
                SwitchButton.enabled = false;
                SwitchTitle.alpha = 0.5f;
                SetImageAlpha(SwitchButtonBg, 0.5f);
                SetImageAlpha(SwitchCircle, 0.5f);
            }

            if (App.Instance.isBigBulletDetection)
            {
                SwitchTitle.text = "开启";
                SwitchButtonBg.sprite = SpriteManager.Get("ServerUI_SwitchBgBlue");
                SwitchCircle.rectTransform.anchoredPosition = new Vector2(22f, -2f);
            }
            else
            {
                SwitchTitle.text = "关闭";
                SwitchButtonBg.sprite = SpriteManager.Get("ServerUI_SwitchBgGray");
                SwitchCircle.rectTransform.anchoredPosition = new Vector2(2f, -2f);
            }
        }
    }

    /// <summary>
    /// Color is a struct, so the value is copied, its alpha changed, and the copy written back.
    /// Assigning input.color.a directly would not compile.
    /// </summary>
    public void SetImageAlpha(Image input, float alpha_value)
    {
        Color c = input.color;
        c.a = alpha_value;
        input.color = c;
    }
}
