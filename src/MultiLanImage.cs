/*
 * Shows the Image whose list index equals the language enum's integer value and hides all the
 * others. Start and OnEnable take the language from GameGlobal.GetSysLan.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MultiLanImage : MonoBehaviour
{
#region Member Var
    public List<Image> m_imageCmpList = new List<Image>();

    [SerializeField]
    GameDeclare.ELanguage m_lan = GameDeclare.ELanguage.e_ch;
#endregion

    /// <summary>
    /// Sprites are assigned index by index, so the list passed in must follow the same language
    /// order. A length mismatch changes nothing.
    /// </summary>
    public virtual void setText(List<Sprite> mulLanSpContentList)
    {
        if (mulLanSpContentList.Count != m_imageCmpList.Count)
        {
            Debug.LogError("mulLanSpContentList.Count != m_imageCmpList.Count");
            return;
        }
        for (int i = 0; i < m_imageCmpList.Count; i++)
        {
            m_imageCmpList[i].sprite = mulLanSpContentList[i];
        }
    }

    public virtual void changeLanguage(GameDeclare.ELanguage lan)
    {
        // A language with no matching Image is rejected, and m_lan and visibility stay unchanged.
        if (m_imageCmpList.Count <= (int)lan)
        {
            Debug.LogError("m_imageCmpList.Count <= (int)lan");
            return;
        }

        m_lan = lan;

        foreach (Image img in m_imageCmpList)
        {
            img.gameObject.SetActive(false);
        }
        m_imageCmpList[(int)lan].gameObject.SetActive(true);

    }

    // Use this for initialization
    void Start()
    {
        m_lan = GameGlobal.GetSysLan();
        changeLanguage(m_lan);
    }

    void OnEnable()
    {
        m_lan = GameGlobal.GetSysLan();
        changeLanguage(m_lan);
    }

}
