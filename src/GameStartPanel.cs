/*
 * A start screen: startGameOnClick begins the battle, switches to the looping game music, and
 * closes the level-up and start UIs through UIMng.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameStartPanel : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    public void openPanel()
    {
        gameObject.SetActive(true);
    }

    public void closePanel()
    {
        gameObject.SetActive(false);
    }

    public void startGameOnClick() {
        BattleLogic.Instance.startBattle();
        AudioMng.Instance.playClipLoopBgm(GameDeclare.EAudioClip.e_game_bgm);
        UIMng.Instance.closeLvUpUI();
        UIMng.Instance.closeGameStartUI();
    }
}
