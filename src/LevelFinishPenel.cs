/*
 * A level-complete screen whose buttons either advance BattleLogic to the next level and hide the
 * screen, or open the shop.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelFinishPenel : MonoBehaviour
{
    public void startNextLevel() {
        BattleLogic.Instance.nextLevel();
        gameObject.SetActive(false);
    }

    public void openShopUI() {
        UIMng.Instance.openShopUIPanel();
    }

}
