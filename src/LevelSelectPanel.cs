/*
 * The level-list screen, whose background sprite follows the current skin. Its buttons are set up
 * once, on the first open, from the saved unlocked level; setLevelSelBtn unlocks single buttons
 * afterwards. While the list is open over the end-of-level panel, the current result card is
 * hidden, and closing the list shows the card again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelSelectPanel : MonoBehaviour
{
    public Image m_bg;
    public GameObject m_content;
    public List<Sprite> m_bg_textures;

    private bool m_is_init = false; //是否初始化

    private LevelSelectBtn[] m_levelSelectBtns;

    // Use this for initialization
    void Start()
    {
    }

    public void openPanel()
    {
        gameObject.SetActive(true);

        GameDeclare.ESkinType currentSkin = PlayerData.GetCurrentSkinType();
        // Skin values start at 1, so skin 1 uses the first sprite.
        m_bg.overrideSprite = m_bg_textures[(int)currentSkin - 1];

        if (!m_is_init)
        {
            m_levelSelectBtns = gameObject.GetComponentsInChildren<LevelSelectBtn>();
            //初始化关卡按钮
            int unlockIndex = PlayerPrefs.GetInt("UnlockLevel", -1) + 1;
            // The saved "UnlockLevel" is the highest unlocked index, or -1 when none is saved;
            // with 2 saved, buttons 0–2 unlock. The loop runs over the configured level count, so
            // there must be at least that many child buttons.
            for (int i = 0; i < GameCfgInst.Instance.m_levelCfgList.Count; i++)
            {
                if (i < unlockIndex)
                {
                    m_levelSelectBtns[i].init(i, true);
                }
                else
                {
                    m_levelSelectBtns[i].init(i, false);
                }
            }
            // Later opens skip this setup; levels unlocked afterwards reach their buttons through
            // setLevelSelBtn.
            m_is_init = true;
        }
        if (UIMng.Instance.att_gameEndPanel.gameObject.activeSelf)
        {
            UIMng.Instance.att_gameEndPanel.att_cur_item.gameObject.SetActive(false);
        }

    }

    public void closePanel()
    {
        AudioMng.Instance.playClipOnceEffect(GameDeclare.EAudioClip.e_set);
        gameObject.SetActive(false);
        if (UIMng.Instance.att_gameEndPanel.gameObject.activeSelf)
        {
            UIMng.Instance.att_gameEndPanel.att_cur_item.gameObject.SetActive(true);
        }
    }


    public void setLevelSelBtn(int i)
    {
        if (m_levelSelectBtns != null)
        {
            // An index past the end is clamped to the last button. Before the first open the array
            // is null and the call does nothing; the next open then reads the saved value instead.
            if (i >= m_levelSelectBtns.Length)
            {
                i = m_levelSelectBtns.Length - 1;
            }
            m_levelSelectBtns[i].unlock();
        }
    }

}
