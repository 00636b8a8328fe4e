/*
 * Shows the Text whose list index equals the language enum's integer value and hides all the
 * others. Start and OnEnable take the language from GameGlobal.GetSysLan.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MultiLanText : MonoBehaviour
{
#region Member Var
    public List<Text> m_textCmpList = new List<Text>();

    [SerializeField]
    GameDeclare.ELanguage m_lan = GameDeclare.ELanguage.e_ch;
#endregion

    /// <summary>
    /// Strings are assigned index by index, so the list passed in must follow the same language
    /// order. A length mismatch changes nothing.
    /// </summary>
    public virtual void setText(List<string> mulLanTextContentList)
    {
        if (mulLanTextContentList.Count != m_textCmpList.Count)
        {
            Debug.LogError("mulLanTextContentList.Count != m_textCmpList.Count");
            return;
        }
        for (int i=0; i<m_textCmpList.Count; i++)
        {
            m_textCmpList[i].text = mulLanTextContentList[i];
        }
    }

    public virtual void changeLanguage(GameDeclare.ELanguage lan)
    {
        // A language with no matching Text is rejected, and m_lan and visibility stay unchanged.
        if (m_textCmpList.Count <= (int)lan) {
            Debug.LogError("m_textCmpList.Count <= (int)lan");
            return;
        }

        m_lan = lan;

        foreach (Text txt in m_textCmpList)
        {
            txt.gameObject.SetActive(false);
        }
        m_textCmpList[(int)lan].gameObject.SetActive(true);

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
