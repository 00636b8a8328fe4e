/*
 * Shows a two-layer colour icon on a colour-changing disc and performs its colour change. init
 * chooses a random next colour from the level config and shows or hides the object; action, called
 * when a listed bullet hits, starts a two-stage run in Update. Stage one fills the front image
 * from 0.3 to 1, then gives the disc its new colour and sprite and picks another next colour;
 * stage two fills the front image from 0 back to 0.3, after which action can start again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DiscChangeTips : MonoBehaviour
{
    public Image m_image_bg;
    public Image m_image_fg;
    /// <summary>
    /// Icon sprites, indexed by colour value minus one.
    /// </summary>
    public List<Sprite> m_sprites;

    private Disc m_owner;

    private GameDeclare.EDiscAndBlockColor m_curColor;
    private GameDeclare.EDiscAndBlockColor m_nextColor;
    /// <summary>
    /// Set by init; action does nothing on a disc that is not colour-changing.
    /// </summary>
    private bool m_is_show;

    /// <summary>
    /// True from action until stage two ends; action calls in that time are ignored.
    /// </summary>
    private bool m_is_action = false;
    private float m_stage1_time = 0;
    private float m_stage2_time = 0;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (m_is_action)
        {
            if (m_stage1_time > 0)
            {
                m_stage1_time -= Time.deltaTime;
                if (m_stage1_time <= 0)
                {//结束
                    m_stage1_time = 0;
                    m_curColor = m_nextColor;
                    m_image_bg.fillAmount = 1.0f;
                    m_image_bg.overrideSprite = m_sprites[(int)m_curColor - 1];

                    GameCfg.LevelCfg levelCfg = GameCfgInst.Instance.getCurrentLevelCfg();
                    List<GameDeclare.EDiscAndBlockColor> nextColorList = levelCfg.getDiscColor(m_curColor);
                    // getDiscColor leaves out the new current colour when the level allows
                    // several, so the next colour differs from it; in a white-only level it is
                    // always white.
                    m_nextColor = nextColorList[Random.Range(0, nextColorList.Count)];

                    m_image_fg.fillAmount = 0;
                    m_image_fg.overrideSprite = m_sprites[(int)m_nextColor - 1];

                    m_owner.att_discColor = m_curColor;
                    int spriteIndex = (int)m_curColor - 1;//spriteIndex -1 = 代表 EDiscAndBlockColor 少了 EDiscAndBlockColor.e_none
                    m_owner.att_discSpriteRenderer.sprite = BattleMng.Instance.m_changeDiscList[spriteIndex];
                    Debug.Log("变色了！！！！  " + m_owner.att_discColor);

                    // Stage two begins in this same frame, because the block below runs right
                    // after and subtracts this frame's deltaTime.
                    m_stage2_time = GameCfgInst.m_discChangeTime_stage2;
                }
                else
                {
                    // Example: stage length 2 with 0.5 left gives 0.75, so the fill is 0.3 + 0.7 ×
                    // 0.75 = 0.825.
                    float tPercent = (GameCfgInst.m_discChangeTime_stage1 - m_stage1_time) / GameCfgInst.m_discChangeTime_stage1;
                    m_image_fg.fillAmount = Mathf.Lerp(0.3f, 1.0f, tPercent);
                }
            }


            if (m_stage2_time > 0)
            {
                m_stage2_time -= Time.deltaTime;
                if (m_stage2_time <= 0)
                {//结束
                    m_image_fg.fillAmount = 0.3f;
                    m_stage2_time = 0;
                    m_is_action = false;
                }
                else
                {
                    float tPercent = (GameCfgInst.m_discChangeTime_stage2 - m_stage2_time) / GameCfgInst.m_discChangeTime_stage2;
                    // The fill ends at 0.3, the same level init sets, so the icon is ready for the
                    // next action.
                    m_image_fg.fillAmount = Mathf.Lerp(0, 0.3f, tPercent);
                }
            }
        }
    }

    public void init(Disc owner, bool show, GameDeclare.EDiscAndBlockColor curColor)
    {
        m_owner = owner;
        m_is_show = show;
        m_is_action = false;
        m_stage1_time = 0;
        m_stage2_time = 0;

        if (m_is_show)
        {
            m_curColor = curColor;
            m_image_bg.fillAmount = 1.0f;
            m_image_bg.overrideSprite = m_sprites[(int)m_curColor - 1];

            GameCfg.LevelCfg levelCfg = GameCfgInst.Instance.getCurrentLevelCfg();
            List<GameDeclare.EDiscAndBlockColor> nextColorList = levelCfg.getDiscColor(m_curColor);
            m_nextColor = nextColorList[Random.Range(0, nextColorList.Count)];

            m_image_fg.fillAmount = 0.3f;
            m_image_fg.overrideSprite = m_sprites[(int)m_nextColor - 1];
            gameObject.SetActive(true);
        }
        else
        {
            m_curColor = curColor;
            m_nextColor = GameDeclare.EDiscAndBlockColor.e_none;
            gameObject.SetActive(false);
        }
    }

    public void action()
    {
        if (!m_is_show)
        {
            return;
        }

        if (m_is_action)
        {
            return;
        }

        m_is_action = true;
        // Only the stage-one timer is set; Update does the rest of the change.
        m_stage1_time = GameCfgInst.m_discChangeTime_stage1;

        Debug.Log("启动变色");
    }
}
