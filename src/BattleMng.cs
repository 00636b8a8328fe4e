/*
 * Runs one battle level: it spawns plates on a timer from the level config, keeps them in spawn
 * order, turns matched color blocks into bullets aimed at those plates, and reports a win or loss
 * to BattleLogic. startRun must run first, because it builds the spawn timer that the pause,
 * resume, scaling and purple-skill methods use. Each match cluster clears m_skillData and
 * m_dmgHurtMultiple and then rolls them again in judgeSkill. Bullet generation reads both values:
 * the multiplier through culDmg, and the skill data as a template that is copied onto each plate
 * it hits. m_genDiscList is the shared record of live plates; spawning, removal, range queries and
 * bullet distribution all walk it front to back.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 战斗场景盘子生成和获取角色使用技能标号
/// </summary>
public class BattleMng : MonoBehaviour {
    /// <summary>
    /// Set by Awake on the first instance; a later instance only logs an error and leaves this
    /// pointing at the first.
    /// </summary>
    public static BattleMng Instance = null;

    /// <summary>
    /// 角色和饭盆
    /// </summary>
    public List<Disc> m_discTempList = new List<Disc>();
    /// <summary>
    /// Boss plate templates, indexed by color value minus one, the same as m_discTempList.
    /// </summary>
    public List<Disc> m_bossDiscTempList = new List<Disc>();

    //盘子图片列表
    public List<Sprite> m_shuFoodSpriteList;
    /// <summary>
    /// Indexed by the entries of PlayerData.getHavedBossFoodList in genDiscFunc.
    /// </summary>
    public List<Sprite> m_shuBossFoodList;

    public List<Sprite> m_discList; //盘子和角色颜色列表
    public List<Sprite> m_changeDiscList;

    //角色发射子弹预制体列表
    public List<GameObject> m_bulletPrefab;

    //盘子受到伤害特效列表
    public List<GameObject> m_discGeneralHurtList;

    /// <summary>
    /// Indexed by color value minus one in genDiscSkillHurtEffect, the same as
    /// m_discGeneralHurtList.
    /// </summary>
    public List<GameObject> m_discSkillHurtList;

    public GameObject m_DiscDeadEffect;

    //角色发射子弹预制体和父节点
    public Bullet m_bulletTemp;

    /// <summary>
    /// Parent transform for every bullet instance made in genOneBulletPrefab.
    /// </summary>
    public Transform m_bulletsRoot;

    //盘子受到伤害预制体的父节点
    public Transform m_discHurtRoot;

    /// <summary>
    /// 定时器，用来控制盘子产生
    /// </summary>
    private int m_currentLevelID;

    /// <summary>
    /// Null until the first startRun. It is destroyed and rebuilt on each startRun, destroyed when
    /// generation finishes, and destroyed in OnDestroy.
    /// </summary>
    private FixedTimer m_fixedTimerForGenDiscUpdate;

    private float m_genDiscIntervalDefaultTime; //生成盘子的间隔

    /// <summary>
    /// Incremented in genOneDisc. It is compared with the level's m_discCount both to stop spawning
    /// and to decide a win in isAllDiscGone.
    /// </summary>
    private int m_genDiscCount; //当前关卡已经生成出来的盘子总数

    /// <summary>
    /// Chooses between the no-color and has-color bullet paths in genClusterBullet.
    /// </summary>
    private GameDeclare.ELevelSubType m_currentLevelSubType; //当前关卡类型

    /// <summary>
    /// Kept in spawn order, so index 0 is the oldest plate. setForwordDisc links each plate to the
    /// one before it, and the bullet paths treat index 0 as the first target.
    /// </summary>
    private List<Disc> m_genDiscList = new List<Disc>(); //已经生成出来的盘子容器

    /// <summary>
    /// Built from the level's color weights. genOneDisc picks one entry uniformly and adds one to
    /// it to get a color value.
    /// </summary>
    private List<int> m_genDiscRatePool = new List<int>(); //当前关卡盘子颜色生成概率池

    /// <summary>
    /// 关卡变色盘子通过次数
    /// </summary>
    private int m_currentPassDiscCount;

    /// <summary>
    /// Shows slipped plates against the allowed count, for example "2/5".
    /// </summary>
    [SerializeField] private TextMesh m_slipDiscText;

    /// <summary>
    /// 角色，饭盆和子弹上的技能攻击
    /// </summary>
    private SkillStruct m_skillData;

    //盘子是否已经全部生成
    private bool m_isFinishGenDisc;
    private bool m_isFeverTime;

    /// <summary>
    /// Set by judgeSkill for the red skill and reset to 1 at the start of each cluster. culDmg
    /// multiplies every bullet's damage by it.
    /// </summary>
    private float m_dmgHurtMultiple = 1; //角色获得概率下的伤害倍数

    public List<Sprite> m_discHpNums;

    void Awake() {
        if (Instance != null)
        {
            Debug.LogError("instance is not null");
            return;
        }

        Instance = this;
    }

    /// <summary>
    /// Hides the templates so that only copies are seen; genDiscFunc and genOneBulletPrefab
    /// activate each copy they make.
    /// </summary>
    void Start() {
        foreach (var obj in m_discTempList)
        {
            obj.gameObject.SetActive(false);
        }

        foreach (var obj in m_bossDiscTempList)
        {
            obj.gameObject.SetActive(false);
        }

        m_bulletTemp.gameObject.SetActive(false);
    }

    /// <summary>
    /// The timer lives on its own GameObject, so it has to be destroyed separately from this
    /// manager.
    /// </summary>
    void OnDestroy() {
        if (m_fixedTimerForGenDiscUpdate != null)
        {
            Destroy(m_fixedTimerForGenDiscUpdate.gameObject);
        }
    }

    void Update() {
    }

    public void startRun() {
        // Leftover plates from a previous run are destroyed before the counters reset, so
        // isAllDiscGone starts from an empty list.
        cleanAllDisc();
        Bullet.att_isPause = false;
        Disc.att_isPause = false;
        m_isFinishGenDisc = false;
        m_isFeverTime = false;
        m_genDiscCount = 0;
        m_currentPassDiscCount = 0;

        // The level ID is used directly as an index into m_levelCfgList, here and in
        // letDiscSlipFunc and isAllDiscGone.
        m_currentLevelID = BattleLogic.Instance.getCurrentLevel();
        GameCfg.LevelCfg levelCfg = GameCfgInst.Instance.m_levelCfgList[m_currentLevelID];
        m_currentLevelSubType = levelCfg.m_subType;

        m_slipDiscText.text = "0/" + levelCfg.m_discPassCount.ToString();
        // The pool is built from the values of m_discRateDict in their enumeration order. That
        // order is what lets genOneDisc map a pool entry plus one to a color.
        m_genDiscRatePool =
            GameTools.GetSamplePoolByWeights(new List<int>(levelCfg.m_discRateDict.Values));

        // Each start replaces the timer, so every level runs on its own initial delay and interval.
        if (m_fixedTimerForGenDiscUpdate != null)
        {
            Destroy(m_fixedTimerForGenDiscUpdate.gameObject);
        }

        // genDiscUpdate is the timer callback, started with the level's initial time and
        // generation interval.
        m_fixedTimerForGenDiscUpdate = FixedTimer.CreateFixedTimer(
            levelCfg.m_discInitTime, genDiscUpdate, FixedTimer.ERunUpdatePlacement.e_update, "GenDiscUpdate",
            levelCfg.m_discGenIntervalTime);
        // Stores the level's configured cycle, so revertGenDiscInterval can undo any scaling.
        m_genDiscIntervalDefaultTime = m_fixedTimerForGenDiscUpdate.getCycle();
    }

    /// <summary>
    /// The timer must exist, so startRun has to be called first. This pauses spawning as well as
    /// the movement of bullets and plates.
    /// </summary>
    public void pauseRun() {
        m_fixedTimerForGenDiscUpdate.toggleTimerState(false);
        Bullet.att_isPause = true;
        Disc.att_isPause = true;
    }

    public void continueRun() {
        m_fixedTimerForGenDiscUpdate.toggleTimerState(true);
        Bullet.att_isPause = false;
        Disc.att_isPause = false;
    }

    /// <summary>
    /// The current cycle is divided by rate, so 2 halves the interval and doubles the spawn rate.
    /// Calls compound: two calls with 2 leave a quarter of the original. Zero and negative rates
    /// are rejected before the division.
    /// </summary>
    public void scaleForGenDiscInterval(float rate) {
        if (rate <= 0.0f)
        {
            Debug.LogError("rate <= 0.0f");
            return;
        }

        m_fixedTimerForGenDiscUpdate.setCycle(m_fixedTimerForGenDiscUpdate.getCycle() / rate);
    }

    public void revertGenDiscInterval() {
        // Restores the cycle captured in startRun, however many scaling calls came before.
        m_fixedTimerForGenDiscUpdate.setCycle(m_genDiscIntervalDefaultTime);
    }

    //清除水果盘子
    private void cleanAllDisc() {
        // Destroys each spawned plate object and then empties the list, so no stale references
        // remain.
        int discCount = m_genDiscList.Count;
        if (discCount == 0) return;
        for (int i = 0; i < discCount; i++)
        {
            Destroy(m_genDiscList[i].gameObject);
        }

        m_genDiscList.Clear();
    }

    public void genDiscGeneralHurtEffect(GameDeclare.EDiscAndBlockColor clolr, Vector3 pos) {
        // Hurt effects are indexed by color value minus one. AutoDead is added with a lifetime of
        // 1 so the instance removes itself.
        GameObject hurtEffect = Instantiate(m_discGeneralHurtList[(int) clolr - 1]);
        hurtEffect.transform.SetParent(m_discHurtRoot);
        hurtEffect.transform.position = pos;

        hurtEffect.AddComponent<AutoDead>().setLifeTime(1);
    }

    public void genDiscSkillHurtEffect(GameDeclare.EDiscAndBlockColor clolr, Vector3 pos) {
        GameObject hurtEffect = Instantiate(m_discSkillHurtList[(int) clolr - 1]);
        hurtEffect.transform.SetParent(m_discHurtRoot);
        // Placed 0.5 further along negative z than the general hurt effect, which uses the
        // position unchanged.
        hurtEffect.transform.position = pos + new Vector3(0.0f, 0.0f, -0.5f);

        hurtEffect.AddComponent<AutoDead>().setLifeTime(1);
    }

    /// <summary>
    /// 是否暂停盘子生成，技能效果
    /// </summary>
    public void onPuipleSkillCheckPauseGenDisc() {
        // After generation has finished the timer has been destroyed, so both purple-skill hooks
        // return early.
        if (m_isFinishGenDisc) return;
        m_fixedTimerForGenDiscUpdate.toggleTimerState(false);
    }

    public void onFinishPuipleSkill() {
        if (m_isFinishGenDisc) return;
        m_fixedTimerForGenDiscUpdate.toggleTimerState(true);
    }

    /// <summary>
    /// 变色盘子流失，记录
    /// </summary>
    public void letDiscSlipFunc() {
        // Each slip adds one and refreshes the text. Reaching the limit exactly fails the level.
        // For example, with a limit of 3 the third slip calls levelFinishFail. Counts above the
        // limit trigger neither branch.
        int totalCount = GameCfgInst.Instance.m_levelCfgList[m_currentLevelID].m_discPassCount;
        m_currentPassDiscCount++;
        m_slipDiscText.text = string.Format("{0}/{1}", m_currentPassDiscCount, totalCount);
        if (m_currentPassDiscCount == totalCount)
        {
            BattleLogic.Instance.levelFinishFail();
        }
        else if (m_currentPassDiscCount < totalCount && isAllDiscGone())
        {
            // The last plate slipped under the limit: the level is won, as on the last kill.
            BattleLogic.Instance.levelFinishSuccess();
        }
    }

    /// <summary>
    /// Item-driven bullets skip the skill roll and always take the no-color path with the has-color
    /// flag off, whatever the level subtype. A copy of the list is passed so that consumption does
    /// not change the caller's list.
    /// </summary>
    public void genClusterBulletItem(List<ColorBlock> matchColorBlockList) {
        m_skillData = null;
        m_dmgHurtMultiple = 1.0f;

        int matchCount = matchColorBlockList.Count;
        if (matchCount == 0)
        {
            Debug.LogError("matchColorBlockList.Count == 0");
            return;
        }

        nocolorGenBulletsFunc(new List<ColorBlock>(matchColorBlockList), false);
    }

    /// <summary>
    /// 产生技能和发射子弹
    /// </summary>
    public void genClusterBullet(List<ColorBlock> matchColorBlockList,
        List<ColorBlock> feverRoundColorBlockList = null) {
        // Both values are cleared for every cluster, so a skill or red multiplier from an earlier
        // match cannot carry over.
        m_skillData = null;
        m_dmgHurtMultiple = 1.0f;

        int matchCount = matchColorBlockList.Count;
        if (matchCount == 0)
        {
            Debug.LogError("matchColorBlockList.Count == 0");
            return;
        }

        // Only the first block's color decides the skill roll and the red multiplier.
        judgeSkill(matchColorBlockList[0].getBlockColor());

        // No-color levels spread bullets across plates until each one's hp is covered. Colored
        // levels fire bullets in sequence, scaling damage by color match.
        if (m_currentLevelSubType == GameDeclare.ELevelSubType.e_noCol)
        {
            nocolorGenBulletsFunc(new List<ColorBlock>(matchColorBlockList));
        }
        else
        {
            hascolorGenBulletsFunc(new List<ColorBlock>(matchColorBlockList));
        }
    }

    /// <summary>
    /// 生成单个子弹
    /// </summary>
    /// <param name="targetDisc"></param>
    /// <param name="startPos"></param>
    /// <param name="dmg"></param>
    /// <param name="bulletColor"></param>
    /// <param name="data"></param>
    /// <returns></returns>
    public Bullet genOneBulletPrefab(Disc targetDisc, Vector3 startPos, float dmg,
        GameDeclare.EDiscAndBlockColor bulletColor, SkillStruct data = null) {
        // Instantiates the prefab for the bullet color, activates it, parents it under
        // m_bulletsRoot and places it at startPos. It then initialises the bullet with the
        // configured bullet speed.
        GameObject tempBullet = Instantiate(getBulletPrefab(bulletColor));
        tempBullet.SetActive(true);
        tempBullet.transform.SetParent(m_bulletsRoot);
        tempBullet.transform.position = startPos;

        Bullet bullet = tempBullet.GetComponent<Bullet>();
        bullet.init(targetDisc,
            GameCfgInst.Instance.m_battleCfg.m_bulletSpeed, dmg, bulletColor, data);

        //Zoom
        Transform effect = GameTools.Find(tempBullet.transform, "effect");
        if (effect != null)
        {
            float zoomCoe =
                GameCfgInst.Instance.m_blockLevelDmgCfg.m_scalingList[PlayerData.GetColorBlockLevel(bulletColor)];
            tempBullet.transform.localScale = new Vector3(zoomCoe, zoomCoe, zoomCoe);
        }

        Transform trail = GameTools.Find(tempBullet.transform, "Trail");
        if (trail != null)
        {
            // The bullet is moved after it is instantiated, so clearing the trail drops any points
            // recorded before the move.
            trail.GetComponent<TrailRenderer>().Clear();
        }

        return bullet;
    }


    /// <summary>
    /// 获取不同颜色的子弹预制体
    /// </summary>
    /// <param name="color"></param>
    /// <returns></returns>
    private GameObject getBulletPrefab(GameDeclare.EDiscAndBlockColor color) {
        // e_while and e_none have no bullet prefab and return null after logging. Any other color
        // indexes m_bulletPrefab at color value minus one.
        switch (color)
        {
            case GameDeclare.EDiscAndBlockColor.e_while:
            case GameDeclare.EDiscAndBlockColor.e_none:
                Debug.LogError("EDiscAndBlockColor is wrong");
                return null;
            default:
                return m_bulletPrefab[(int) color - 1];
        }
    }

    /// <summary>
    /// 计算子弹伤害
    /// </summary>
    /// <param name="colorBlock"></param>
    /// <param name="totalCount"></param>
    /// <returns></returns>
    public float culDmg(ColorBlock colorBlock, int totalCount) {
        // Damage is (totalCount + grade bonus − 3) / A + ceil((combo + 1) / B) − 1, times
        // m_dmgHurtMultiple. For example, with combo 0 and B = 2 the ceiling is 1. With totalCount
        // 5, grade bonus 1 and A = 3 the result is 3/3 + 1 − 1 = 1, and a red multiplier of 1.5
        // makes it 1.5.
        float matchCount = MatchMng.Instance.getComboCount() + 1;
        float comboXiShu = matchCount / GameCfgInst.Instance.m_battleCfg.m_bulletDmgCoefficientB;
        int comboxiShu1 = (int) comboXiShu;
        // Rounds up by hand: 1/2 = 0.5 truncates to 0 and is bumped to 1, while 4/2 = 2 stays 2.
        if (comboxiShu1 - comboXiShu != 0)
        {
            comboxiShu1 = comboxiShu1 + 1;
        }

        float dmgValue = (totalCount + colorBlock.getGradeAddDmg() - 3) /
                         GameCfgInst.Instance.m_battleCfg.m_bulletDmgCoefficientA +
                         comboxiShu1 - 1;
        // The multiplier set by the red skill applies as it is, so 1.5 adds half again.
        dmgValue = dmgValue * m_dmgHurtMultiple;
        // Small clusters can go negative. For example, totalCount 1 with no grade bonus and a
        // ceiling of 1 gives −2/A. Such results are logged and clamped to zero.
        if (dmgValue < 0.0f)
        {
            Debug.LogError("dmgValue < 0.0f");
            return 0.0f;
        }

        return dmgValue;
    }

    /// <summary>
    /// 创建成功后回调返回盘子接口
    /// </summary>
    /// <param name="color"></param>
    /// <returns></returns>
    public Disc getDiscTempByColor(GameDeclare.EDiscAndBlockColor color) {
        // Returns the inactive template for the color, indexed by color value minus one, not a
        // spawned plate.
        Disc disc = m_discTempList[(int) color - 1];
        if (disc == null)
        {
            Debug.LogError("disc == null");
            return null;
        }

        return disc;
    }

    /// <summary>
    /// 移除（list中的）盘子
    /// </summary>
    /// <param name="disc"></param>
    /// <param name="isKilled"></param>
    public void removeDisc(Disc disc, bool isKilled) {
        // Plates that are null or already gone from the list are ignored, so a repeated removal
        // cannot trigger the win check twice.
        if (disc == null)
        {
            Debug.LogError("disc == null");
            return;
        }

        if (!m_genDiscList.Contains(disc)) return;
        m_genDiscList.Remove(disc);
        // A win needs three things together: the kill flag, every plate already spawned, and none
        // left on the field. Plates removed without the flag end it in letDiscSlipFunc.
        if (isKilled && isAllDiscGone())
        {
            BattleLogic.Instance.levelFinishSuccess();
        }

        // Relinks the remaining plates so that each follows its new predecessor.
        setForwordDisc();
    }

    // Every plate of the level has been spawned and none is left on the field.
    private bool isAllDiscGone() {
        return m_genDiscCount == GameCfgInst.Instance.m_levelCfgList[m_currentLevelID].m_discCount && m_genDiscList.Count == 0;
    }

    /// <summary>
    /// 获取范围覆盖的盘子
    /// </summary>
    /// <param name="range"></param>
    /// <param name="targetDisc"></param>
    /// <returns></returns>
    public List<Disc> getRangeDisc(float range, Disc targetDisc) {
        // Compares squared distances to avoid a square root. With range 2, sqrRange is 4, and a
        // plate offset by (1, 1.5, 0) has a squared distance of 3.25 and is included. The
        // comparison is strict and the target itself is at distance 0, so it is included for any
        // positive range; range 0 returns nothing.
        if (m_genDiscList.Count == 0)
        {
            return new List<Disc>();
        }

        List<Disc> discList = new List<Disc>();
        float sqrRange = range * range;
        foreach (var disc in m_genDiscList)
        {
            Vector3 vector = disc.transform.position - targetDisc.transform.position;
            if (vector.sqrMagnitude < sqrRange)
            {
                discList.Add(disc);
            }
        }

        return discList;
    }

    /// <summary>
    /// 获取数量限制下后面的盘子
    /// </summary>
    /// <param name="disc"></param>
    /// <param name="needCount"></param>
    /// <returns></returns>
    public List<Disc> getNextDiscs(Disc disc, int needCount) {
        // Returns null on an empty list, but an empty list when the plate is not found. Collection
        // starts at the given plate itself and runs toward later-spawned plates. The count is
        // checked only after each add, so a needCount of zero or less collects every plate from
        // the match onward.
        if (m_genDiscList.Count < 1)
        {
            return null;
        }

        List<Disc> list = new List<Disc>();
        bool found = false;
        for (int i = 0; i < m_genDiscList.Count; i++)
        {
            if (m_genDiscList[i].GetHashCode() == disc.GetHashCode())
            {
                found = true;
            }

            if (found)
            {
                list.Add(m_genDiscList[i]);
                if (list.Count == needCount)
                {
                    break;
                }
            }
        }

        return list;
    }

    /// <summary>
    /// 技能的概率判断
    /// </summary>
    /// <param name="color"></param>
    private void judgeSkill(GameDeclare.EDiscAndBlockColor color) {
        // -1 means the player has no level for this color's skill. The stored level is one below
        // the config level, hence the increment. The block color is cast to the skill color type
        // by numeric value.
        int skillLevel = PlayerData.GetColorSkillLevel((GameDeclare.ESkillColorType) color);
        if (skillLevel == -1)
        {
            return;
        }

        skillLevel++;
        GameCfg.SkillProperty skillProperty =
            GameCfgInst.Instance.m_skillCfgList.getProperty((GameDeclare.ESkillColorType) color, skillLevel);

        if (skillProperty == null)
        {
            return;
        }

        // The red multiplier is applied whenever the config row exists, separately from the chance
        // roll below.
        if (color == GameDeclare.EDiscAndBlockColor.e_red)
        {
            m_dmgHurtMultiple = skillProperty.m_resultNum;
        }

        int skillRate = skillProperty.m_rate;
        if (skillRate > 0)
        {
            // Random.Range with integers excludes the upper bound, so the result is 1 to 100. A
            // rate of 30 succeeds on rolls 1 to 30, which is 30 percent, and a rate of 100 or more
            // always succeeds.
            int randomResult = Random.Range(1, 101);
            Debug.Log("技能填写的概率为：" + skillRate + "%");
            Debug.Log("技能随机数为：" + randomResult);
            if (randomResult <= skillRate)
            {
                m_skillData = new SkillStruct();
                m_skillData.m_skillType = (GameDeclare.ESkillColorType) color;
                m_skillData.m_durationTime = skillProperty.m_durationTime;
                m_skillData.m_range = skillProperty.m_range;
                m_skillData.m_resultNum = skillProperty.m_resultNum;

                Debug.Log("技能产生");
            }
            else
            {
                Debug.Log("技能不产生");
            }
        }
    }

    /// <summary>
    /// 当盘子是无色时满足动态生成子弹
    /// </summary>
    /// <param name="matchColorBlockList"></param>
    /// <param name="isFromHasColorFunc"></param>
    private void nocolorGenBulletsFunc(List<ColorBlock> matchColorBlockList, bool isFromHasColorFunc = false) {
        // Walks plates front to back, skipping those already marked to die. consumeBullets fires
        // blocks at each plate until its hp is covered and returns the unused blocks. A null
        // return means the blocks ran out first, so nothing is left for later plates. The original
        // cluster size is passed as totalCount on every call.
        int matchCount = matchColorBlockList.Count;
        if (matchCount < 1)
        {
            return;
        }

        if (m_genDiscList.Count < 1)
        {
            return;
        }

        for (int i = 0; i < m_genDiscList.Count; i++)
        {
            if (m_genDiscList[i].getIsWillDead()) continue;
            List<ColorBlock> list =
                consumeBullets(new List<ColorBlock>(matchColorBlockList), m_genDiscList[i], matchCount,
                    isFromHasColorFunc);
            if (list == null)
            {
                return;
            }

            matchColorBlockList = list;
        }

        // Blocks left after every live plate is covered are fired at the last plate with zero
        // damage. If a skill was rolled, it is also attached to that plate.
        if (matchColorBlockList.Count > 0)
        {
            SkillStruct skillStruct = new SkillStruct();
            if (m_skillData != null)
            {
                skillStruct.m_dmg = m_skillData.m_dmg;
                skillStruct.m_durationTime = m_skillData.m_durationTime;
                skillStruct.m_range = m_skillData.m_range;
                skillStruct.m_resultNum = m_skillData.m_resultNum;
                skillStruct.m_skillType = m_skillData.m_skillType;
                addSkillComponent(skillStruct, m_genDiscList[m_genDiscList.Count - 1]);
            }

            foreach (var colorBlock in matchColorBlockList)
            {
                genOneBullet(colorBlock, m_genDiscList[m_genDiscList.Count - 1], 0.0f, null);
            }
        }
    }

    /// <summary>
    /// 有颜色盘子时满足动态生成子弹
    /// </summary>
    /// <param name="matchColorBlockList"></param>
    private void hascolorGenBulletsFunc(List<ColorBlock> matchColorBlockList) {
        // Bullets go to the front plate in sequence, and the running hp tracks how much each plate
        // can still absorb. When it reaches zero the next plate becomes the target, and the loop
        // stops once plates run out. Unlike the no-color path, plates already marked to die are
        // not skipped.
        int matchCount = matchColorBlockList.Count;
        if (matchCount < 1)
        {
            return;
        }

        if (m_genDiscList.Count < 1)
        {
            return;
        }

        Disc disc = m_genDiscList[0];
        float remainingHp = disc.att_hp;
        int discIndex = 0;
        Disc preChangeDisc = disc;
        for (int j = 0; j < matchColorBlockList.Count; j++)
        {
            SkillStruct skillStruct = new SkillStruct();
            if (m_skillData != null)
            {
                skillStruct.m_dmg = m_skillData.m_dmg;
                skillStruct.m_durationTime = m_skillData.m_durationTime;
                skillStruct.m_range = m_skillData.m_range;
                skillStruct.m_resultNum = m_skillData.m_resultNum;
                skillStruct.m_skillType = m_skillData.m_skillType;
                // The skill component is reapplied to the current plate for every bullet, so each
                // hit calls initSkill again.
                addSkillComponent(skillStruct, disc);
            }

            float currentBulletDmg = culDmg(matchColorBlockList[j], matchCount);
            if (disc.getDiscColor() != matchColorBlockList[j].getBlockColor())
            {
                // Damage against a plate of a different color is multiplied by the static
                // m_diffColorDmg.
                currentBulletDmg *= GameCfgInst.m_diffColorDmg;
            }

            GameObject bullet = genOneBullet(matchColorBlockList[j], disc, currentBulletDmg, skillStruct).gameObject;

            // On a color-changing plate, only the first bullet of the matching color is recorded.
            // Clearing preChangeDisc stops later bullets until the target advances to the next
            // plate.
            if (preChangeDisc != null && preChangeDisc.att_is_change &&
                disc.getDiscColor() == matchColorBlockList[j].getBlockColor())
            {
                if (!preChangeDisc.att_changeCorBullets.Contains(bullet))
                    preChangeDisc.att_changeCorBullets.Add(bullet);
                preChangeDisc = null;
            }

            remainingHp -= currentBulletDmg;
            if (remainingHp <= 0.0f)
            {
                discIndex++;
                if (discIndex >= m_genDiscList.Count)
                {
                    break;
                }

                disc = m_genDiscList[discIndex];
                remainingHp = disc.att_hp;
                preChangeDisc = disc;
            }
        }
    }

    /// <summary>
    /// 添加盘子对应技能组件
    /// </summary>
    /// <param name="skillData"></param>
    /// <param name="targetDisc"></param>
    private void addSkillComponent(SkillStruct skillData, Disc targetDisc) {
        // Reuses an existing component of the skill's type or adds one, then calls initSkill.
        // Repeated hits therefore restart the skill instead of stacking components. Skill types
        // not listed here do nothing.
        switch (skillData.m_skillType)
        {
            case GameDeclare.ESkillColorType.e_blueFreezeSkill:
                BlueFreezeSkill blueFreezeSkill = targetDisc.GetComponent<BlueFreezeSkill>();
                if (blueFreezeSkill != null)
                {
                    blueFreezeSkill.initSkill();
                }
                else
                {
                    blueFreezeSkill = targetDisc.gameObject.AddComponent<BlueFreezeSkill>();
                    blueFreezeSkill.initSkill();
                }

                break;
            case GameDeclare.ESkillColorType.e_yellowLightingSkill:
                YellowLightingSkill yellowLightSkill = targetDisc.GetComponent<YellowLightingSkill>();
                if (yellowLightSkill != null)
                {
                    yellowLightSkill.initSkill();
                }
                else
                {
                    yellowLightSkill = targetDisc.gameObject.AddComponent<YellowLightingSkill>();
                    yellowLightSkill.initSkill();
                }

                break;
            case GameDeclare.ESkillColorType.e_puipleDizzySkill:
                PuipleDizzySkill puipleDizzySkill = targetDisc.GetComponent<PuipleDizzySkill>();
                if (puipleDizzySkill != null)
                {
                    puipleDizzySkill.initSkill();
                }
                else
                {
                    puipleDizzySkill = targetDisc.gameObject.AddComponent<PuipleDizzySkill>();
                    puipleDizzySkill.initSkill();
                }

                break;
            case GameDeclare.ESkillColorType.e_redFlameSkill:
                RedFlameSkill redFlameSkill = targetDisc.GetComponent<RedFlameSkill>();
                if (redFlameSkill != null)
                {
                    redFlameSkill.initSkill();
                }
                else
                {
                    redFlameSkill = targetDisc.gameObject.AddComponent<RedFlameSkill>();
                    redFlameSkill.initSkill();
                }

                break;
            case GameDeclare.ESkillColorType.e_greenToxicosisSkill:
                GreenToxicosisSkill toxicosisSkill = targetDisc.GetComponent<GreenToxicosisSkill>();
                if (toxicosisSkill != null)
                {
                    toxicosisSkill.initSkill();
                }
                else
                {
                    toxicosisSkill = targetDisc.gameObject.AddComponent<GreenToxicosisSkill>();
                    toxicosisSkill.initSkill();
                }

                break;
        }
    }

    /// <summary>
    /// Fires only the blocks that match the plate's color and removes each one as it is fired. The
    /// decrement keeps the index on the next element after RemoveAt. Returns null when no block
    /// matches, the remaining blocks when the plate's hp is covered, and otherwise an empty list,
    /// which also drops any other-colored blocks.
    /// </summary>
    private List<ColorBlock> consumeSameColorBullets(List<ColorBlock> matchColorBlockList, Disc targetDisc, int totalCount) {
        float remainingHp = targetDisc.att_hp;
        bool isEnough = false;
        bool hasSameColor = false;
        for (int i = 0; i < matchColorBlockList.Count; i++)
        {
            if (targetDisc.getDiscColor() == matchColorBlockList[i].getBlockColor())
            {
                hasSameColor = true;
                SkillStruct skillStruct = new SkillStruct();
                if (m_skillData != null)
                {
                    skillStruct.m_dmg = m_skillData.m_dmg;
                    skillStruct.m_durationTime = m_skillData.m_durationTime;
                    skillStruct.m_range = m_skillData.m_range;
                    skillStruct.m_resultNum = m_skillData.m_resultNum;
                    skillStruct.m_skillType = m_skillData.m_skillType;
                    addSkillComponent(skillStruct, targetDisc);
                }

                float currentBulletDmg = culDmg(matchColorBlockList[i], totalCount);
                remainingHp -= currentBulletDmg;
                genOneBullet(matchColorBlockList[i], targetDisc, currentBulletDmg, skillStruct);

                if (i == matchColorBlockList.Count - 1 && remainingHp > 0.0f)
                {
                    isEnough = false;
                }

                matchColorBlockList.RemoveAt(i);
                i--;
                if (remainingHp <= 0.0f)
                {
                    isEnough = true;
                    targetDisc.setIsWillDead(true);
                    break;
                }
            }
        }

        if (!hasSameColor)
        {
            return null;
        }

        if (isEnough)
        {
            return matchColorBlockList;
        }

        return new List<ColorBlock>();
    }

    /// <summary>
    /// 为盘子提供子弹
    /// </summary>
    /// <param name="matchColorBlockList"></param>
    /// <param name="targetDisc"></param>
    /// <param name="totalCount"></param>
    /// <param name="isFromHasColorFunc"></param>
    /// <returns></returns>
    private List<ColorBlock> consumeBullets(List<ColorBlock> matchColorBlockList, Disc targetDisc, int totalCount,
        bool isFromHasColorFunc = false) {
        // The skill is attached once per plate, before any bullet is fired.
        SkillStruct skillStruct = new SkillStruct();
        if (m_skillData != null)
        {
            skillStruct.m_dmg = m_skillData.m_dmg;
            skillStruct.m_durationTime = m_skillData.m_durationTime;
            skillStruct.m_range = m_skillData.m_range;
            skillStruct.m_resultNum = m_skillData.m_resultNum;
            skillStruct.m_skillType = m_skillData.m_skillType;
            addSkillComponent(skillStruct, targetDisc);
        }

        float remainingHp = targetDisc.att_hp;
        bool isEnough = false;


        for (int i = 0; i < matchColorBlockList.Count; i++)
        {
            float currentBulletDmg = culDmg(matchColorBlockList[i], totalCount);
            if (isFromHasColorFunc == true)
            {
                // With the flag set, damage is scaled by m_attackNoMatch.
                currentBulletDmg *= GameCfgInst.Instance.m_battleCfg.m_attackNoMatch;
            }

            remainingHp -= currentBulletDmg;
            genOneBullet(matchColorBlockList[i], targetDisc, currentBulletDmg, skillStruct);


            if (i == matchColorBlockList.Count - 1 && remainingHp > 0.0f)
            {
                isEnough = false;
            }

            // With hp 2.5 and damage 1 per block, the third block brings hp to −0.5. The plate is
            // marked to die, the three fired blocks are removed, and the rest are returned.
            if (remainingHp <= 0.0f)
            {
                isEnough = true;
                targetDisc.setIsWillDead(true);
                matchColorBlockList.RemoveRange(0, i + 1);
                break;
            }
        }

        if (isEnough)
        {
            return matchColorBlockList;
        }

        // Null tells nocolorGenBulletsFunc that every block went into this plate without killing
        // it.
        return null;
    }

    /// <summary>
    /// 单个子弹生成
    /// </summary>
    /// <param name="colorBlock"></param>
    /// <param name="targetDisc"></param>
    /// <param name="dmg"></param>
    /// <param name="data"></param>
    /// <returns></returns>
    private Bullet genOneBullet(ColorBlock colorBlock, Disc targetDisc, float dmg, SkillStruct data = null) {
        // Bullets start at the block's x and y with z fixed at −6.5.
        Vector3 pos = colorBlock.transform.position;
        pos.z = -6.5f;

        if (data != null)
        {
            if (data.m_skillType == GameDeclare.ESkillColorType.e_greenToxicosisSkill)
            {
                int count = MatchMng.Instance.m_findCbCount;
                // For example, bullet damage 2 with 4 found blocks and a resultNum of 0.5 gives
                // skill damage 2 × 4 × 0.5 = 4. The value is written into data, which the caller
                // may reuse for several bullets.
                data.m_dmg = dmg * count * data.m_resultNum;
            }
            else if (data.m_skillType == GameDeclare.ESkillColorType.e_yellowLightingSkill)
            {
                int count = MatchMng.Instance.m_findCbCount;
                data.m_dmg = dmg * count * data.m_resultNum;
            }
            else if (data.m_skillType == GameDeclare.ESkillColorType.e_redFlameSkill)
            {
                data.m_dmg = dmg;
            }
            else
            {
                data.m_dmg = dmg;
            }
        }

        return genOneBulletPrefab(targetDisc, pos, dmg, colorBlock.getBlockColor(), data);
    }

    /// <summary>
    /// 定时器生成盘子方法
    /// </summary>
    private void genDiscUpdate() 
    {
        // Once the configured plate count is reached, the timer and its object go and generation
        // is marked finished. Later pause or resume calls from the purple skill then do nothing.
        if (m_genDiscCount == GameCfgInst.Instance.m_levelCfgList[m_currentLevelID].m_discCount)
        {
            if (m_fixedTimerForGenDiscUpdate != null)
            {
                Destroy(m_fixedTimerForGenDiscUpdate.gameObject);
            }

            m_isFinishGenDisc = true;
            return;
        }

        // While plates are paused the tick spawns nothing and the count stays the same, so
        // spawning is delayed rather than skipped.
        if (!Disc.att_isPause)
        {
            genOneDisc();
            setForwordDisc();
        }
    }

    /// <summary>
    /// 生成盘子方法
    /// </summary>
    /// <returns></returns>
    private Disc genOneDisc() {
        // Reads the level through getCurrentLevelCfg rather than m_currentLevelID. The no-color
        // subtype always makes white plates.
        GameCfg.LevelCfg currentLevelCfg = GameCfgInst.Instance.getCurrentLevelCfg();
        Disc disc = null;

        switch (currentLevelCfg.m_subType)
        {
            case GameDeclare.ELevelSubType.e_noCol:
                disc = genDiscFunc(GameDeclare.EDiscAndBlockColor.e_while, currentLevelCfg.m_discHp,
                    (GameDeclare.EFoodType) currentLevelCfg.m_type, currentLevelCfg.m_discMoveSpeed, false);
                Debug.Log("创建普通白盘子：" + GameDeclare.EDiscAndBlockColor.e_while);
                break;
            case GameDeclare.ELevelSubType.e_haveCol:
                int rateIndex = m_genDiscRatePool[Random.Range(0, m_genDiscRatePool.Count)];
                // A pool entry of 0 maps to color value 1. The entry that maps to e_change instead
                // picks a random real color from getDiscColor and spawns a color-changing plate of
                // that color.
                if (rateIndex + 1 == (int) GameDeclare.EDiscAndBlockColor.e_change)
                {
                    List<GameDeclare.EDiscAndBlockColor> tempList =
                        currentLevelCfg.getDiscColor(GameDeclare.EDiscAndBlockColor.e_none);
                    GameDeclare.EDiscAndBlockColor tempColor = tempList[Random.Range(0, tempList.Count)];
                    disc = genDiscFunc(tempColor, currentLevelCfg.m_discHp, (GameDeclare.EFoodType) currentLevelCfg.m_type,
                        currentLevelCfg.m_discMoveSpeed, true);
                    Debug.Log("创建变色盘子：" + tempColor);
                }
                else
                {
                    GameDeclare.EDiscAndBlockColor tempColor = (GameDeclare.EDiscAndBlockColor) (rateIndex + 1);
                    disc = genDiscFunc(tempColor, currentLevelCfg.m_discHp, (GameDeclare.EFoodType) currentLevelCfg.m_type,
                        currentLevelCfg.m_discMoveSpeed, false);
                    Debug.Log("创建普通颜色盘子：" + tempColor);
                }

                break;
        }

        // The count is incremented after genDiscFunc, so the first plate's name ends in "0".
        m_genDiscCount++;
        m_genDiscList.Add(disc);

        return disc;
    }

    /// <summary>
    /// 生成每个具体盘子方法
    /// </summary>
    /// <param name="color"></param>
    /// <param name="hp"></param>
    /// <param name="type"></param>
    /// <param name="speed"></param>
    /// <param name="isChange"></param>
    /// <returns></returns>
    private Disc genDiscFunc(GameDeclare.EDiscAndBlockColor color, float hp, GameDeclare.EFoodType type, float speed,
        bool isChange) {
        // Normal and boss plates use separate templates, both indexed by color value minus one.
        // The food sprite is picked at random from the player's owned list. Boss foods are offset
        // by 7 in the shared food enum, so boss index 0 becomes value 7.
        GameDeclare.EFoodGeneralAndBoss foodType = GameDeclare.EFoodGeneralAndBoss.e_none;
        GameObject template = null;
        GameObject tarObj = null;
        Sprite discSprite = null;
        switch (type)
        {
            case GameDeclare.EFoodType.e_general:
                template = m_discTempList[(int) color - 1].gameObject;
                List<int> curList = PlayerData.getHavedCommonFoodList();
                int choiceIndex = curList[Random.Range(0, curList.Count)];
                discSprite = m_shuFoodSpriteList[choiceIndex];
                foodType = (GameDeclare.EFoodGeneralAndBoss) (choiceIndex);
                break;
            case GameDeclare.EFoodType.e_boss:
                template = m_bossDiscTempList[(int) color - 1].gameObject;
                List<int> curBossList = PlayerData.getHavedBossFoodList();
                int choiceBossIndex = curBossList[Random.Range(0, curBossList.Count)];
                discSprite = m_shuBossFoodList[choiceBossIndex];
                foodType = (GameDeclare.EFoodGeneralAndBoss) (choiceBossIndex + 7);
                break;
        }

        tarObj = Instantiate(template);
        tarObj.SetActive(true);
        Disc tempDiscCp = tarObj.GetComponent<Disc>();
        tempDiscCp.att_foodType = foodType;
        tarObj.name += m_genDiscCount.ToString();
        // The food type is cast to the level type by numeric value. Parenting under this manager
        // ties the plate's lifetime to it.
        tempDiscCp.init(hp, color, speed, discSprite, (GameDeclare.ELevelType) type, isChange);
        tempDiscCp.transform.SetParent(this.transform);
        return tempDiscCp;
    }

    /// <summary>
    /// 判断盘子相互前后关系
    /// </summary>
    private void setForwordDisc() {
        // Each plate after the first is pointed at the plate spawned just before it. With fewer
        // than two plates there is nothing to link.
        if (m_genDiscList.Count < 2)
        {
            return;
        }

        Disc previousDisc = m_genDiscList[0];
        for (int k = 1; k < m_genDiscList.Count; k++)
        {
            m_genDiscList[k].setforwardDisc(previousDisc);
            previousDisc = m_genDiscList[k];
        }
    }

    /// <summary>
    /// 道具时间效果
    /// </summary>
    /// <param name="type"></param>
    public void itemTimeEffect(GameDeclare.EItemType type) {
        // The item, block and match managers are paused along with plate movement. Bullets and the
        // spawn timer are left running. The duration is indexed by the item type's numeric value.
        ItemMng.Instance.pauseRun();
        BlockMng.Instance.pauseRun();
        MatchMng.Instance.pauseRun();
        Disc.att_isPause = true;

        float duration = GameCfgInst.Instance.m_shopGoodsCfg.m_itemEffectTimeList[(int) type];
        // After the item duration, the three managers resume and plates move again, unless the
        // game was paused or finished meanwhile. Plate generation is not paused here.
        TimerManager.Instance.AddTimer(duration, false, 0, param =>
        {
            if (GameLogicalCenter.m_paused) return;
            ItemMng.Instance.continueRun();
            BlockMng.Instance.continueRun();
            MatchMng.Instance.continueRun();
            Disc.att_isPause = false;
        }, new object[0]);
    }
}
