/*
 * End-of-game panel that shows the final level and coin count and switches between two result
 * views. Call initFinishFunc first to fill the texts and select the usual view; successFinish then
 * swaps to the all-right view. Start wires the continue and replay-all buttons.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class GameFinishPanel : MonoBehaviour
{
    [SerializeField]
    Text m_levelText;

    [SerializeField]
    Text m_coinText;

    [SerializeField]
    GameObject m_allRightObj;

    [SerializeField]
    GameObject m_uaualObj;

    [SerializeField]
    Button m_continueBtn;

    [SerializeField]
    Button m_replayAllGameBtn;

    [SerializeField]
    Animator m_animator;

    public void initFinishFunc()
    {
        m_coinText.text = BattleLogic.Instance.getfinalCoinCount().ToString();
        // Adds one before display, so a final level of 0 shows as "1".
        m_levelText.text = (BattleLogic.Instance.getfinalLevel() + 1).ToString();

        m_allRightObj.SetActive(false);
        m_uaualObj.SetActive(true);
    }

    public void successFinish()
    {
        m_allRightObj.SetActive(true);
        m_uaualObj.SetActive(false);
    }

    //返回主页面
    public void backToMainUI()
    {
        BattleLogic.Instance.backToMain();
        // Deactivates the panel only after the battle logic has been sent back to main.
        gameObject.SetActive(false);
    }

    //观看广告
    public void continueAndwatchAD()
    {
        Debug.Log("看广告继续游戏");
    }

    //回调
    void watchAdsComplete()
    {
        BattleLogic.Instance.replayCurrentLevel();
        UIMng.Instance.closeGameoverUI();
    }

    //回调
    void watchAdsUndone()
    {

    }

    //回调
    void replayAllGame()
    {
        // Reloads the whole game scene asynchronously instead of resetting the current battle.
        SceneManager.LoadSceneAsync("GameScene");
    }

    public void rePlay()
    {
        // The panel is hidden first, then the battle restarts.
        gameObject.SetActive(false);
        BattleLogic.Instance.replayBattle();
    }

    void Start()
    {
        m_continueBtn.onClick.AddListener(continueAndwatchAD);
        m_replayAllGameBtn.onClick.AddListener(replayAllGame);
    }

    private void OnEnable()
    {
    }
}
