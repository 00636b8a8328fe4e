/*
 * An item that, when clicked, spawns a trigger effect at the world origin that removes itself
 * after three seconds, has BlockMng re-randomise the matching colours, starts the item's timed
 * battle effect and plays its sound.
 */
using UnityEngine;
using GameDeclare;

public class DanseHuItem : ItemBlock
{
    public DanseHuItem()
    {

    }

    protected override void useItemFunc()
    {
        base.useItemFunc();
        creatDansehuliEffect();
        BlockMng.Instance.randomMatchColor();
        BattleMng.Instance.itemTimeEffect(EItemType.e_dansehuli);
        AudioMng.Instance.playClipOnceEffect(EAudioClip.e_huli);
    }

    private void creatDansehuliEffect()
    {
        GameObject dansehu = GameObject.Instantiate(ItemMng.Instance.m_triggerDansehuPrefab);
        dansehu.transform.SetParent(ItemMng.Instance.getItemMngTran());
        // The position is set after SetParent, so it is the world origin rather than an offset
        // from the manager.
        dansehu.transform.position = Vector3.zero;
        dansehu.transform.localScale = Vector3.one;
        dansehu.AddComponent<AutoDead>().setLifeTime(3);
    }

    protected override void Update()
    {
        base.Update();
    }
}
