using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Puts item trigger effects on the blocks an item hits.
/// </summary>
public class TriggerItemMng : MonoBehaviour
{
    public static TriggerItemMng Instance = null;

    /// <summary>
    /// Puts ItemMng's yinghua trigger effect on each block, in front of the board at the depth of
    /// from (the item that set them off) less 1.5; each lasts 3 seconds.
    /// </summary>
    public void creatYinghuaItemSurface(List<ColorBlock> blocks, Vector3 from)
    {
        foreach (ColorBlock cb in blocks)
        {
            GameObject go = Instantiate(ItemMng.Instance.m_triggerYinghuaPrefab);
            go.transform.SetParent(transform);
            Vector3 pos = cb.transform.position;
            pos.z = from.z - 1.5f;
            go.transform.position = pos;
            go.transform.localScale = Vector3.one;
            go.AddComponent<AutoDead>().setLifeTime(3);
        }
    }

    void Awake()
    {
        if (Instance != null) { Debug.LogError("Instance != null"); return; }
        Instance = this;
    }
}
