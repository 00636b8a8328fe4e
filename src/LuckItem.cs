/*
 * One prize slot in the luck panel, drawing its icon from sprite lists on UIMng's luck panel. A
 * food prize the player already owns or has used is shown as a coin prize with the same m_num.
 * Coin and food icons sit on the background at a height of 7.8 units. Props drop the background,
 * sit at the origin and show an "x" count.
 */
using UnityEngine;
using UnityEngine.UI;

public class LuckItem : MonoBehaviour
{
    public Image m_bg;
    public Image m_icon;
    public Image m_textCoin;
    public Text m_textCoinNum;
    public Text m_textPropNum;

    private bool m_is_init = false;
    // Use this for initialization
    void Start()
    {

    }

    public void init(GameCfg.PrizeProperty pro)
    {

        // Sets up only once (a food prize until it is owned); later calls are ignored.
        if (m_is_init) { return; }

        GameCfg.EnumPrizeType type = pro.m_type;

        if (type == GameCfg.EnumPrizeType.e_pt_food)
        {
            GameDeclare.ESkipGoodsState state = PlayerData.getFoodState(pro.m_food_type);
            // Only the local display type changes; pro.m_type keeps its food value.
            if (state == GameDeclare.ESkipGoodsState.e_used || state == GameDeclare.ESkipGoodsState.e_own)
            {
                type = GameCfg.EnumPrizeType.e_pt_coin;
            }
        }
        switch (type)
        {
            case GameCfg.EnumPrizeType.e_pt_coin:
                m_bg.enabled = true;
                // SetNativeSize sizes the Image to the newly assigned sprite before it is
                // positioned.
                m_icon.overrideSprite = UIMng.Instance.att_luckPanel.m_coinSprite;
                m_icon.SetNativeSize();
                m_icon.transform.localPosition = new Vector3(0, 7.8f, 0);
                m_textCoin.gameObject.SetActive(true);
                // For a food prize shown as coins, pro.m_num becomes the displayed coin amount.
                m_textCoinNum.text = pro.m_num.ToString();
                m_textPropNum.gameObject.SetActive(false);
                break;
            case GameCfg.EnumPrizeType.e_pt_food:
                m_bg.enabled = true;
                // Food and prop enum values start at 1, so value 1 maps to index 0.
                m_icon.overrideSprite = UIMng.Instance.att_luckPanel.m_foodSprites[(int)pro.m_food_type - 1];
                m_icon.SetNativeSize();
                m_icon.transform.localPosition = new Vector3(0, 7.8f, 0);
                m_textCoin.gameObject.SetActive(false);
                m_textPropNum.gameObject.SetActive(false);

                break;
            case GameCfg.EnumPrizeType.e_pt_prop:
                m_bg.enabled = false;
                m_icon.overrideSprite = UIMng.Instance.att_luckPanel.m_propSprites[(int)pro.m_item_type - 1];
                m_icon.SetNativeSize();
                m_icon.transform.localPosition = new Vector3(0, 0, 0);
                m_textCoin.gameObject.SetActive(false);
                m_textPropNum.gameObject.SetActive(true);
                m_textPropNum.text = "x" + pro.m_num.ToString();

                break;
        }
        // A food still shown as food is set up again next time, so once owned it shows as coins.
        m_is_init = type != GameCfg.EnumPrizeType.e_pt_food;
    }
}
