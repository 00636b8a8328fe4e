/*
 * Shows Unity log messages as a scrolling list of colored Text entries and can also write them to
 * a file. The log handler runs on the threaded log callback, so it only builds the message string
 * and queues an addLogText task. Update drains that queue on the main thread, where entries are
 * cloned from a hidden template, stacked downward and trimmed from the top once their total height
 * exceeds the content rect. The file writer is static and guarded by sm_fileLock, so writes from
 * log cannot interleave with the close in OnDestroy.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using System.Text;

public class LogScrollView : MonoBehaviour
{
    #region MemberVar
    /// <summary>
    /// Created in Start only when null, and closed and nulled in OnDestroy; being static, it is
    /// shared by every instance.
    /// </summary>
    private static StreamWriter sm_fileWriter = null;
    private static readonly object sm_fileLock = new object();//写文件和关闭文件互斥

    public ScrollRect m_logScrollView;//日志显示的区域（滚动视图）
    public RectTransform m_viewportRectTran;//日志显示的区域的视口
    public RectTransform m_contentRectTran;//所有日志内容
    public Text m_logTextTemp;//单个日志内容模板
    public Button m_clearBtn;

    public Color m_logNormalCol = Color.green;
    public Color m_logWarningCol = Color.yellow;
    public Color m_logErrorCol = Color.red;

    public bool m_isWriteLogToFile = false;//是否输出到文件
    public bool m_isTrace = false;//是否带堆栈信息

    private RectTransform m_logTextTempRectTran;//模板中Text所在的rect
    /// <summary>
    /// Oldest entry first: new entries are placed under the last one, and trimming removes index 0.
    /// </summary>
    private List<TextAndLineCount> m_logTextLineCountList = new List<TextAndLineCount>();
    private TaskSet m_taskSet = new TaskSet();
    /// <summary>
    /// Keyed by fingerId; an entry is added on Began, updated on Moved and removed on Ended or
    /// Canceled.
    /// </summary>
    private Dictionary<int, TouchInfo> m_touchDict = new Dictionary<int, TouchInfo>();
    #endregion

    /// <summary>
    /// May be invoked off the main thread, so it touches no UI objects. With m_isTrace on it builds
    /// "Warning : &lt;stack&gt;\n&lt;message&gt;\n".
    /// </summary>
    void log(string cond, string trace, LogType lt)
    {
        //颜色标记
        string str = lt + " : ";
        if (m_isTrace) {
            str += trace + "\n";//栈信息
        }
        str += cond + "\n";//日志信息

        //将参数事先携带到task
        LogTypeAndStr ltas = new LogTypeAndStr();
        ltas.m_logType = lt;
        ltas.m_str = str;

        // Instantiate and Text changes must run on the main thread, so the entry is built later
        // from Update.
        TaskSet.TaskAndFunc taf = new TaskSet.TaskAndFunc(addLogText, ltas);
        m_taskSet.appendTask(taf);//加入任务列表，主线程派发后执行

        //将日志信息输出到文件
        if (m_isWriteLogToFile)
        {
            // Shared with OnDestroy, so a write never runs on a writer that is being closed.
            lock (sm_fileLock)
            {
                if (sm_fileWriter != null)
                {
                    sm_fileWriter.WriteLine(str);
                    sm_fileWriter.Flush();
                }
                else
                {
                    // Off before warning: the warning comes back through this handler.
                    m_isWriteLogToFile = false;
                    Debug.LogWarning("sm_fileWriter != null");
                }
            }
        }
    }

    void addLogText(object param)
    {
        LogTypeAndStr ltas = (LogTypeAndStr)param;

        GameObject go = Instantiate(m_logTextTemp.gameObject);
        go.SetActive(true);

        RectTransform rectTran = go.GetComponent<RectTransform>();
        Text t = go.GetComponent<Text>();
        t.text = ltas.m_str;
        
        rectTran.SetParent(m_logTextTempRectTran.parent);
        rectTran.localPosition = m_logTextTempRectTran.localPosition;
        rectTran.sizeDelta = m_logTextTempRectTran.sizeDelta;
        rectTran.localScale = m_logTextTempRectTran.localScale;

        //修改尺寸
        Vector2 sizeDelta = rectTran.sizeDelta;
        // Height is set to the text's preferred height so that multi-line messages take their full
        // space before positions are computed.
        sizeDelta.y = t.preferredHeight;
        rectTran.sizeDelta = sizeDelta;

        //计算位置
        if (m_logTextLineCountList.Count > 0)
        {
            // The new y is the previous entry's y minus that entry's height. The first entry keeps
            // the template position.
            TextAndLineCount exitTalc = m_logTextLineCountList[m_logTextLineCountList.Count - 1];
            RectTransform existRectTran = exitTalc.m_text.gameObject.GetComponent<RectTransform>();
            rectTran.localPosition = existRectTran.localPosition - new Vector3(0, existRectTran.sizeDelta.y, 0);
        }

        //行数组末尾计入当前行
        TextAndLineCount talc = new TextAndLineCount();
        talc.m_text = t;
        m_logTextLineCountList.Add(talc);

        // Types not listed here, such as Assert, keep the color cloned from the template.
        switch (ltas.m_logType)
        {
            case LogType.Log:
                t.color = m_logNormalCol;
                break;
            case LogType.Warning:
                t.color = m_logWarningCol;
                break;
            case LogType.Error:
            case LogType.Exception:
                t.color = m_logErrorCol;
                break;

        }

        //统计高度是否溢出
        float allLogHeight = 0;
        for (int i = 0; i < m_logTextLineCountList.Count; i++)
        {
            TextAndLineCount curTalc = m_logTextLineCountList[i];
            RectTransform cuRectTran = curTalc.m_text.gameObject.GetComponent<RectTransform>();
            allLogHeight += cuRectTran.sizeDelta.y;
        }

        // Removes the oldest entries until the stack fits the content rect, raising the remaining
        // ones by each removed height. Example: heights 40, 60 and 80 in a content rect 150 high
        // total 180; the 40 entry goes, leaving 140, and the others rise by 40.
        while (allLogHeight > m_contentRectTran.rect.height)
        {
            if (m_logTextLineCountList.Count == 0)
            {
                Debug.LogError("m_logTextLineCountList.Count == 0");
                return;
            }
            TextAndLineCount topTalc = m_logTextLineCountList[0];
            float height = topTalc.m_text.gameObject.GetComponent<RectTransform>().sizeDelta.y;
            allLogHeight -= height;//消除当前行高度
            Destroy(topTalc.m_text.gameObject);
            m_logTextLineCountList.RemoveAt(0);//数组最前当前行删除

            //所有日志内容下移
            for (int i = 0; i < m_logTextLineCountList.Count; i++)
            {
                TextAndLineCount curTalc = m_logTextLineCountList[i];
                curTalc.m_text.transform.localPosition += new Vector3(0, height, 0);
            }
        }

        if (allLogHeight > m_viewportRectTran.rect.height)
        {
            // Auto-scroll is skipped while the primary button is held, so a drag already in
            // progress is not overridden.
            if( !Input.GetMouseButton(0) )
            {
                //移动到最下
                float viewportHeight = m_viewportRectTran.rect.height;
                float contentHeight = m_contentRectTran.rect.height;
                if (contentHeight > viewportHeight)
                {
                    // Normalized y is 1 at the top and 0 at the bottom. Example: a total of 500, a
                    // viewport of 300 and a content height of 800 give pos 200/500 = 0.4 and y
                    // 0.6.
                    float pos = (allLogHeight - viewportHeight) / (contentHeight - viewportHeight);
                    Vector2 scrollPos = m_logScrollView.normalizedPosition;
                    scrollPos.y = 1 - pos;
                    m_logScrollView.normalizedPosition = scrollPos;
                }
            }
        }
    }

    void clearBtn()
    {
        foreach (TextAndLineCount item in m_logTextLineCountList)
        {
            // Destroy takes effect later in the frame, so the entry is detached first to leave the
            // content at once.
            item.m_text.gameObject.transform.SetParent(null);
            Destroy(item.m_text.gameObject);
        }
        m_logTextLineCountList.Clear();
        m_logScrollView.normalizedPosition = new Vector2(0, 1);
    }

    /// <summary>
    /// 主动开启显示log视图
    /// </summary>
    void showScrollViewSwitchCtrl()
    {
        //屏幕出现超过三根手指拖动则开关视图
        touchProcess();
    }

    /// <summary>
    /// A touch that never reaches Moved keeps a zero drag vector, so only real drags count toward
    /// the toggle.
    /// </summary>
    void touchProcess()
    {
        if (Input.touchCount >= 0) {
            for (int i = 0; i < Input.touchCount; ++i) {
                Touch t = Input.GetTouch(i);
                if (t.phase == TouchPhase.Began) {
                    TouchInfo ti = new TouchInfo(t);
                    ti.m_beganPos = t.position;
                    m_touchDict[t.fingerId] = ti;
                } else if (t.phase == TouchPhase.Moved) {
                    if (m_touchDict.ContainsKey(t.fingerId)) {
                        TouchInfo ti = m_touchDict[t.fingerId];
                        ti.m_touch = t;
                        ti.m_dragVec = t.position - ti.m_beganPos;
                    }
                } else if (t.phase == TouchPhase.Stationary) {
                    continue;
                } else if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) {
                    if (m_touchDict.ContainsKey(t.fingerId)) {
                        m_touchDict.Remove(t.fingerId);
                    }
                }
            }

            int valueOutRangeNum = 0;
            foreach (KeyValuePair<int, TouchInfo> kv in m_touchDict) {
                // Screen.height / 3 is integer division. On a screen 1920 pixels tall, a finger
                // must have moved more than 640 pixels up or down.
                if (Mathf.Abs(kv.Value.m_dragVec.y) > Screen.height / 3) {
                    ++valueOutRangeNum;
                }
            }
            // Clearing after a toggle means the same fingers cannot toggle again, because Moved
            // only updates keys that still exist.
            if (valueOutRangeNum >= 3) {
                m_logScrollView.gameObject.SetActive(!m_logScrollView.gameObject.activeInHierarchy);
                m_touchDict.Clear();
                if (m_logScrollView.gameObject.activeInHierarchy) {
                    Debug.Log("multiplate touch satisfy, open log view");
                } else {
                    Debug.Log("multiplate touch satisfy, close log view");
                }
            }
        }
    }

    void Awake()
    {
        // Runs before Start subscribes the handler, so addLogText always finds the cached
        // RectTransform.
        m_logTextTemp.gameObject.SetActive(false);
        m_logTextTempRectTran = m_logTextTemp.GetComponent<RectTransform>();
    }

    void Start()
    {
        Application.logMessageReceivedThreaded += log;

        if (sm_fileWriter == null)
        {
            string logPath = Application.persistentDataPath + "/" + Application.productName + "_log.txt";            
            // FileMode.Create truncates an earlier log of the same name. FileShare.Read lets other
            // readers open the file while it is being written.
            FileStream fs = new FileStream(logPath, FileMode.Create, FileAccess.Write, FileShare.Read);
            sm_fileWriter = new StreamWriter(fs, Encoding.UTF8);
        }
        else
        {
            Debug.LogError("创建日志文件失败");
        }

        m_clearBtn.onClick.AddListener(clearBtn);

        m_logScrollView.normalizedPosition = new Vector2(0, 1);
    }

    void Update()
    {
        showScrollViewSwitchCtrl();

        m_taskSet.taskProcess();
    }

    void OnDestroy()
    {
        // Unsubscribing before closing stops new log calls from reaching the writer after it is
        // gone.
        Application.logMessageReceivedThreaded -= log;

        lock (sm_fileLock)
        {
            if (sm_fileWriter != null)
            {
                sm_fileWriter.Close();
                sm_fileWriter.Dispose();
                sm_fileWriter = null;
            }
        }
    }

    void OnApplicationQuit()
    {

    }


    #region Class
    class TextAndLineCount
    {
        public Text m_text;
    }
    class LogTypeAndStr
    {
        public LogType m_logType = LogType.Log;
        public string m_str = string.Empty;
    }

    class TouchInfo
    {
        public Touch m_touch;
        public Vector2 m_beganPos = Vector2.zero;
        public Vector2 m_dragVec = Vector2.zero;
        public TouchInfo(Touch t)
        {
            m_touch = t;
        }
    }

    /// <summary>
    /// A lock-protected list of deferred calls: any thread can append, and Update runs and empties
    /// it each frame.
    /// </summary>
    class TaskSet
    {
        List<TaskAndFunc> m_taskList = new List<TaskAndFunc>();

        public void appendTask(TaskAndFunc taf)
        {
            lock (m_taskList)
            {
                m_taskList.Add(taf);
            }
        }

        public void taskProcess()
        {
            // The lock is held while the tasks run, so other threads wait in appendTask. Monitor
            // locks are re-entrant, so a main-thread log raised inside a task is appended here.
            // Because Count is re-read, that new task runs in the same batch before Clear.
            lock (m_taskList)
            {
                if (m_taskList.Count > 0)
                {
                    for (int i = 0; i < this.m_taskList.Count; i++)
                    {
                        this.m_taskList[i].execute();
                    }
                    this.m_taskList.Clear();
                }
            }
        }

        public delegate void TaskFunc(object param);

        public class TaskAndFunc
        {
            public TaskFunc m_taskFunc;
            public object m_param;

            public TaskAndFunc(TaskFunc func, object param)
            {
                m_taskFunc = func;
                m_param = param;
            }

            public void execute()
            {
                m_taskFunc(m_param);
            }
        }
    }
    #endregion

}
