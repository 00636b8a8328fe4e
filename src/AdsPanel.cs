/*
 * Simulates a 30-second ad. openPanel resets the timer and shows the panel, and Update advances
 * the progress bar and countdown each frame. The close button appears after 15 seconds. closePanel
 * fires CVideoCallBack if it is set; otherwise it fires the completion callback when the full 30
 * seconds have passed, or else the incomplete one. It clears whichever callbacks it fires, then
 * hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;

//进度条
public class AdsPanel : MonoBehaviour
{
    public Button m_closeBtn;
    public Image  m_progress_bar;
    public Text m_time;

    /// <summary>
    /// Starting at 30 keeps Update idle until openPanel sets it to 0.
    /// </summary>
    private float m_elapsedTime = 30f;//30秒 广告时长
    // Use this for initialization
    void Start()
    {
        if (m_closeBtn != null)
        {
            m_closeBtn.onClick.AddListener(()=> {
                AudioMng.Instance.playClipOnceEffect(GameDeclare.EAudioClip.e_set);
                closePanel();
            });
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (m_elapsedTime < 30f)
        {
            m_elapsedTime += Time.deltaTime;
            // The close button is revealed halfway, at 15 seconds; the activeSelf check avoids
            // calling SetActive again on later frames.
            if (m_elapsedTime >= 15f && !m_closeBtn.gameObject.activeSelf)
            {
                m_closeBtn.gameObject.SetActive(true);
            }
            if (m_elapsedTime >= 30f) {
                // Clamping makes the bar end exactly full and stops Update from advancing on later
                // frames.
                m_elapsedTime = 30f;
                m_time.gameObject.SetActive(false);
            }

            m_progress_bar.fillAmount = m_elapsedTime / 30;
            // The cast truncates toward zero: at 12.7 seconds elapsed, 30 − 12.7 = 17.3 shows
            // "17".
            m_time.text = ((int)(30f - m_elapsedTime)).ToString();
        }
    }

    public void openPanel() {

        m_closeBtn.gameObject.SetActive(false);

        m_elapsedTime = 0;
        m_progress_bar.fillAmount = 0;
        m_time.gameObject.SetActive(true);
        m_time.text = ((int)(30f - m_elapsedTime)).ToString();
        gameObject.SetActive(true);
    }

    public void closePanel() {
        // The ordinary-video callback takes priority over both incentivized callbacks, whatever
        // the elapsed time.
        if (Ads.CVideoCallBack != null)
        {
            Ads.CVideoCallBack();
            Ads.CVideoCallBack = null;
            Debug.Log("普通广告关闭 回调");
        }else if (m_elapsedTime >= 30)
        {
            if (Ads.IVideoCompleteCallBack != null)
            {
                Ads.IVideoCompleteCallBack();
                Ads.IVideoCompleteCallBack = null;
                Ads.IVideoInCompleteCallBack = null;
                Debug.Log("激励广告 完成后 关闭 回调");
            }
       

        }
        else {
            if (Ads.IVideoInCompleteCallBack != null)
            {
                Ads.IVideoInCompleteCallBack();
                Ads.IVideoInCompleteCallBack = null;
                Ads.IVideoCompleteCallBack = null;
                Debug.Log("激励广告 未完成 关闭 回调");
            }
         
        }
        gameObject.SetActive(false);
    }
}
