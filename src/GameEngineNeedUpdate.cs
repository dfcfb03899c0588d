using UnityEngine;
using UnityEngine.UI;
using TMPro;
public class GameEngineNeedUpdate : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        if (GoUpdate == null)
        {
            InitGameObject();
        }
    }

    /// <summary>
    /// Public so that Init can find the child widgets before Start has run; Start then leaves them.
    /// </summary>
    public void InitGameObject()
    {
        tip = transform.Find("Tip").GetComponent<TextMeshProUGUI>();
        GoUpdate = transform.Find("UpdateBtn").GetComponent<Button>();
        GoUpdate.onClick.AddListener(OnGoUpdateBtn);
    }

    private void OnGoUpdateBtn()
    {
        Application.OpenURL("https://forum.example/wiki/20204847/804683");
        // Opens the page first and then quits the application.
        Application.Quit();
    }

    // Update is called once per frame
    void Update()
    {

    }
    private void OnDestroy()
    {
        // Unhooks the handler that InitGameObject attached.
        GoUpdate.onClick.RemoveListener(OnGoUpdateBtn);
    }
    public void Init(string content)
    {
        InitGameObject();
        tip.text = content;
    }
    private TextMeshProUGUI tip;
    private Button GoUpdate;
}
