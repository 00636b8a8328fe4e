/*
 * One button in the level list, set up by LevelSelectPanel with its zero-based index and lock
 * state. A locked button has its Button component disabled and its number hidden. Clicking an
 * unlocked button selects that level in BattleLogic, closes the pause and end panels if they are
 * active, and then closes the level-select panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelSelectBtn : MonoBehaviour
{
    private int m_levelIndex;
    private Button m_btn;
    private Text m_text;
    // Use this for initialization
    void Start()
    {
        m_btn.onClick.AddListener(delegate { btnOnClick(); });


    }

    //初始化  false=未解锁关卡  true=已解锁关卡
    public void init(int index, bool unlock)
    {
        // init must run before Start, because Start adds the click listener to the m_btn found
        // here.
        m_btn = gameObject.GetComponentInChildren<Button>();
        m_text = gameObject.GetComponentInChildren<Text>();

        m_levelIndex = index;
        // Index 0 displays as "1".
        m_text.text = (index + 1).ToString();

        if (unlock)
        {
            m_btn.enabled = true;
            m_text.gameObject.SetActive(true);
        }
        else {
            m_btn.enabled = false;
            m_text.gameObject.SetActive(false);
        }
    }
    //解锁 激活
    public void unlock() {
        m_btn.enabled = true;
        m_text.gameObject.SetActive(true);
    }

    private void btnOnClick()
    {
        AudioMng.Instance.playClipOnceEffect(GameDeclare.EAudioClip.e_set);
        BattleLogic.Instance.selectLevel(m_levelIndex);
        if (UIMng.Instance.att_gamePausePanel.gameObject.activeSelf)
        {
            UIMng.Instance.att_gamePausePanel.closePanel();
        }
        if (UIMng.Instance.att_gameEndPanel.gameObject.activeSelf)
        {
            UIMng.Instance.closeGameEndUI();
        }
        UIMng.Instance.att_levelSelectPanel.closePanel();

    }

}
