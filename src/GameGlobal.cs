/*
 * Holds process-wide settings in static members. The current language is kept here and SetSysLan
 * also pushes it to every MultiLanImage and MultiLanText that FindObjectsOfType returns. A disc
 * path length and an ads timestamp are stored for other code to read and write.
 */
using UnityEngine;
using System;
using GameDeclare;

public static class GameGlobal
{
    static private ELanguage sm_sysLan = ELanguage.e_ch;

    static public void SetSysLan(ELanguage lan)
    {
        // Stored first, so GetSysLan already reports the new language while the components are
        // being switched.
        sm_sysLan = lan;
        MultiLanImage[] multiLanImageArray;
        // FindObjectsOfType skips inactive objects by default, so those keep their old language
        // until something switches them.
        multiLanImageArray = MonoBehaviour.FindObjectsOfType<MultiLanImage>();
        for (int i = 0; i < multiLanImageArray.Length; i++)
        {
            if (multiLanImageArray[i] == null)
            {
                continue;
            }
            multiLanImageArray[i].changeLanguage(sm_sysLan);
        }

        MultiLanText[] multiLanTextArray;
        multiLanTextArray = MonoBehaviour.FindObjectsOfType<MultiLanText>();
        for (int i = 0; i < multiLanTextArray.Length; i++)
        {
            if (multiLanTextArray[i] == null)
            {
                continue;
            }
            multiLanTextArray[i].changeLanguage(sm_sysLan);
        }
    }

    static public ELanguage GetSysLan()
    {
        return sm_sysLan;
    }

    // disc相关
    public static float att_discPathLength
    {
        get; set;
    }

    // 广告相关
    public static DateTime AdsCd;
}
