/*
 * Shows ExceptionRecorcd's records in pages of 50 rows, with previous, next, first and last
 * buttons and a page label that turns into a number input when clicked. Start wires the controls,
 * loads the row prefab, subscribes to the record update event, computes the page count and opens
 * the last page. Update watches the record count every frame and redraws when it changes, and
 * ShowCurPageRecord rebuilds the rows for one page. Keeping the view at the bottom works in two
 * ways: a coroutine sets the scrollbar after a short delay, and Update forces it to 0 while
 * scrollTime is below scrollMaxTime.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.UI;

public class HistoryException : MonoBehaviour
{
    void Start()
    {
        gridTransform = transform.Find("Scroll View/Viewport/Content");
        prePageBtn = transform.Find("PrePageBtn").GetComponent<Button>();
        nextPageBtn = transform.Find("NextPageBtn").GetComponent<Button>();
        curPageNumBtn = transform.Find("CurPageNum").GetComponent<Button>();
        firstPageBtn = transform.Find("FirstPageBtn").GetComponent<Button>();
        lastPageBtn = transform.Find("LastPageBtn").GetComponent<Button>();
        verticalScrollbar = transform.Find("Scroll View/Scrollbar Vertical").GetComponent<Scrollbar>();
        curPageNumText = transform.Find("CurPageNum").GetComponent<TMPro.TextMeshProUGUI>();
        sumPageNumText = transform.Find("SumPageNum").GetComponent<TMPro.TextMeshProUGUI>();
        pageNumInput = transform.Find("PageNumInput").GetComponent<TMPro.TMP_InputField>();
        pageNumInput.contentType = TMPro.TMP_InputField.ContentType.IntegerNumber;
        pageNumInput.gameObject.SetActive(false);
        prePageBtn.onClick.AddListener(OnPrePageBtn);
        nextPageBtn.onClick.AddListener(OnNextPageBtn);
        curPageNumBtn.gameObject.SetActive(true);
        curPageNumBtn.onClick.AddListener(OnCurPageNumBtn);
        firstPageBtn.onClick.AddListener(OnFirstPageBtn);
        lastPageBtn.onClick.AddListener(ShowLastRecordPage);
        pageNumInput.onSubmit.AddListener(OnEndInput);
        pageNumInput.onEndEdit.AddListener(OnEndInput);

        gridItemPrefab = Addressables.LoadAssetAsync<GameObject>("ServerUI/HistoryExceptionItem").WaitForCompletion();

        App.Instance.ServerUIAddEvent((int)eAppEvent.ExceptionRecorcdUpdateEvent, OnExceptionRecorcdUpdateEvent,false);

        // The page count must exist before ShowLastRecordPage, which jumps to it.
        UpdateExceptionRecordPage();
        ShowLastRecordPage();


        // Recorded after the first draw, so Update does not redraw on its first frame.
        itemCount = ExceptionRecorcd.Instance.exceptionRecordItems.Count;
        
    }
    private void OnDestroy()
    {
        Addressables.Release<GameObject>(gridItemPrefab);
        App.Instance.RemoveEvent((int)eAppEvent.ExceptionRecorcdUpdateEvent, OnExceptionRecorcdUpdateEvent);
    }
    void Update()
    {
        // A change in the record count triggers a redraw. A user on the last page, or on a page
        // that no longer exists, follows the new last page to the bottom. Anyone else keeps their
        // page and scroll position.
        if (itemCount != ExceptionRecorcd.Instance.exceptionRecordItems.Count)
        {
            // Captured before UpdateExceptionRecordPage changes sumPageNum. For example, with 50
            // records page 1 is the last page; a 51st record makes 2 pages, and isLast moves the
            // user on to page 2.
            bool isLast = curPageNum == sumPageNum;
            UpdateExceptionRecordPage();
            if(isLast || curPageNum > sumPageNum) 
            {
                curPageNum = sumPageNum;
                curPageNumText.text = curPageNum.ToString();
                // Reopens the bottom-pinning window in Update. A Bottom redraw does not close that
                // window.
                scrollTime = 0;
                ShowCurPageRecord(sumPageNum, ScrollType.Bottom);
            }
            else
            {
                ShowCurPageRecord(curPageNum, ScrollType.Same);
            }
        }

        // While the window is open, the scrollbar is forced to 0 each frame, holding the view at
        // the bottom as rows are rebuilt.
        if (scrollTime < scrollMaxTime) 
        {
            scrollTime += Time.deltaTime;
            if (verticalScrollbar.gameObject.activeSelf && verticalScrollbar.value != 0)
            {
                verticalScrollbar.value = 0;
            }
        }

        itemCount = ExceptionRecorcd.Instance.exceptionRecordItems.Count;
    }
    /// <summary>
    /// Only moves the scroll for a user on the last page; users on other pages keep their position.
    /// </summary>
    private void OnExceptionRecorcdUpdateEvent(ExceptionRecorcdUpdateEvent ev)
    {
        if(curPageNum == sumPageNum) 
        {
            scrollTime = 0;//历史异常记录滚到底部
        }
    }

    #region 页面处理
    void UpdateExceptionRecordPage()
    {
        // The count rounds up and is never below 1. 0 or 50 records give 1 page, 51 gives 2 and
        // 101 gives 3, because (0-1)/50 truncates to 0.
        sumPageNum = (ExceptionRecorcd.Instance.exceptionRecordItems.Count - 1) / every_page_item_num + 1;
        sumPageNumText.text = sumPageNum.ToString();
    }
    void ShowCurPageRecord(int pageNum, ScrollType showType)
    {
        // An out-of-range page only logs an error and leaves the current rows in place.
        if (pageNum < 1 || pageNum > sumPageNum)
        {
            Debuger.Error(DebugLogEnum.JUDGE, "当前异常记录试图显示的页面不在范围内:" + pageNum);
            return;
        }
        // Old rows are destroyed before new ones are added; Unity's Destroy takes effect at the
        // end of the frame.
        for (int i = gridTransform.childCount - 1; i >= 0; i--)
        {
            Destroy(gridTransform.GetChild(i).gameObject);
        }
        // The first record index of the page, so page 3 starts at record 100 and covers records
        // 100–149.
        int index = (pageNum - 1) * every_page_item_num;

        // Stops at the record count, so the last page can hold fewer than 50 rows. Each row
        // receives its absolute record index.
        for (int i = index; i < index + every_page_item_num && i < ExceptionRecorcd.Instance.exceptionRecordItems.Count; i++)
        {
            GameObject gridItem = Object.Instantiate(gridItemPrefab, gridTransform, false);
            gridItem.GetComponent<HistoryExceptionItem>().Init(i);
        }
        // Any non-Bottom redraw closes the pinning window, so Update stops pulling the view down.
        if (showType != ScrollType.Bottom)
        {
            scrollTime = scrollMaxTime;
        }
        // Same keeps the current scrollbar position and starts no coroutine.
        if(showType == ScrollType.Same) 
        {
            return;
        }
        StartCoroutine(ScrollToBottomNextFrame(showType));
    }
    IEnumerator ScrollToBottomNextFrame(ScrollType showType)
    {
        // The value is set 0.15 seconds later, after the frame in which the rows were rebuilt.
        yield return new WaitForSeconds(0.15f);
        if (verticalScrollbar.gameObject.activeSelf) 
        {
            // The cast gives 0 for Bottom and 1 for Top; Same never gets here because
            // ShowCurPageRecord returns before starting the coroutine.
            verticalScrollbar.value = (int)showType;
        }
    }
    /// <summary>
    /// Member order matters, because ScrollToBottomNextFrame casts these values to the scrollbar
    /// value.
    /// </summary>
    enum ScrollType
    {
        Bottom,
        Top,
        Same,
    }
    /// <summary>
    /// 展示最新的记录
    /// </summary>
    void ShowLastRecordPage()
    {
        // When the user is already on the last page, it only scrolls down and does not rebuild the
        // rows.
        if (curPageNum == sumPageNum)
        {
            StartCoroutine(ScrollToBottomNextFrame(ScrollType.Bottom));
            return;
        }
        curPageNum = sumPageNum;
        curPageNumText.text = curPageNum.ToString();
        ShowCurPageRecord(sumPageNum, ScrollType.Bottom);
    }
    #endregion
    #region 按钮处理
    void OnPrePageBtn()
    {
        // CheckPageNum clamps the target, so on page 1 it returns 1 and the click does nothing.
        // The next button behaves the same way on the last page.
        int pageNum = CheckPageNum(curPageNum - 1);
        if (pageNum == curPageNum) return;
        curPageNum = pageNum;
        curPageNumText.text = curPageNum.ToString();
        ShowCurPageRecord(curPageNum, ScrollType.Top);
    }
    void OnNextPageBtn()
    {
        int pageNum = CheckPageNum(curPageNum + 1);
        if (pageNum == curPageNum) return;
        curPageNum = pageNum;
        curPageNumText.text = curPageNum.ToString();
        ShowCurPageRecord(curPageNum, ScrollType.Top);
    }
    void OnCurPageNumBtn()
    {
        // Swaps the page label for the input field, prefilled with the current page.
        curPageNumBtn.gameObject.SetActive(false);
        pageNumInput.gameObject.SetActive(true);

        pageNumInput.ActivateInputField();
        pageNumInput.text = curPageNum.ToString();
        pageNumInput.placeholder.GetComponent<TMPro.TextMeshProUGUI>().text = curPageNum.ToString();
    }
    void OnFirstPageBtn()
    {
        if (curPageNum == 1)
        {
            StartCoroutine(ScrollToBottomNextFrame(ScrollType.Top));
            return;
        }
        curPageNum = 1;
        curPageNumText.text = curPageNum.ToString();
        ShowCurPageRecord(curPageNum, ScrollType.Top);
    }
    /// <summary>
    /// Wired to both submit and end-edit. A repeat call with the same number redraws nothing,
    /// because the clamped page then equals curPageNum.
    /// </summary>
    void OnEndInput(string param)
    {
        int pageNum = 0;
        if (!string.IsNullOrEmpty(param))
        {
            if (int.TryParse(param, out pageNum))
            {
                // Out-of-range input is clamped instead of rejected. With 3 pages, 999 becomes 3
                // and -5 becomes 1.
                pageNum = CheckPageNum(pageNum);
                if (pageNum != curPageNum)
                {
                    curPageNum = pageNum;
                    curPageNumText.text = curPageNum.ToString();
                    ShowCurPageRecord(curPageNum, ScrollType.Top);
                }
            }
            else
            {
                Debuger.Error(DebugLogEnum.JUDGE, string.Format("异常记录页面，页面跳转输入异常数字{0}", param));
            }
        }
        else{
            Debuger.Error(DebugLogEnum.JUDGE, "异常记录页面，页面跳转输入数字为空");
        }
        // Whatever was typed, the label comes back and the input is hidden.
        curPageNumBtn.gameObject.SetActive(true);
        pageNumInput.gameObject.SetActive(false);
    }

    /// <summary>
    /// Clamps to the range 1..sumPageNum. Because sumPageNum is at least 1, the result is always a
    /// valid page.
    /// </summary>
    int CheckPageNum(int num)
    {
        if (num <= 1)
        {
            num = 1;
        }
        if (num >= sumPageNum)
        {
            num = sumPageNum;
        }
        return num;
    }
    #endregion
    UnityEngine.Transform gridTransform;
    GameObject gridItemPrefab;
    private Button prePageBtn, nextPageBtn, curPageNumBtn, firstPageBtn, lastPageBtn;
    private Scrollbar verticalScrollbar;
    private TMPro.TextMeshProUGUI curPageNumText, sumPageNumText;
    private TMPro.TMP_InputField pageNumInput;
    /// <summary>
    /// Used both for the page count and for each page's first record index; the two must stay the
    /// same value.
    /// </summary>
    private int every_page_item_num = 50;
    /// <summary>
    /// Starts at 0, which never equals a valid page count, so the first ShowLastRecordPage always
    /// draws.
    /// </summary>
    private int curPageNum;
    private int sumPageNum;
    /// <summary>
    /// Bottom pinning is active while this is below scrollMaxTime. Starting at 0 makes it active
    /// for the first half second.
    /// </summary>
    private float scrollTime = 0.0f;
    private float scrollMaxTime = 0.5f;
    /// <summary>
    /// The record count seen on the previous frame, compared in Update to detect new records.
    /// </summary>
    private int itemCount;
}
