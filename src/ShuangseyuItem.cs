using UnityEngine;
using GameDeclare;

/// <summary>
/// When tapped, recolours the tiles with two colours of the level through ItemMng's shuangseyuItem
/// coroutine (run on ItemMng, since this item is destroyed at once), leaves a three-second effect,
/// starts the timed battle effect and plays its sound.
/// </summary>
public class ShuangseyuItem : ItemBlock
{
    protected override void useItemFunc()
    {
        base.useItemFunc();
        creatShuangseyuEffect();
        ItemMng.Instance.StartCoroutine(ItemMng.Instance.shuangseyuItem(0));
        BattleMng.Instance.itemTimeEffect(EItemType.e_shaungseyu);
        AudioMng.Instance.playClipOnceEffect(EAudioClip.e_shuangseyu);
    }

    private void creatShuangseyuEffect()
    {
        GameObject effect = GameObject.Instantiate(ItemMng.Instance.m_triggerSahungseyuPrefab);
        effect.transform.SetParent(ItemMng.Instance.getItemMngTran());
        effect.transform.position = Vector3.zero;
        effect.transform.localScale = Vector3.one;
        effect.AddComponent<AutoDead>().setLifeTime(3);
    }
}
