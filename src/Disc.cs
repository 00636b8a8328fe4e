/*
 * Moves a disc along a shared path every frame and keeps its hit points, colour and skill effects.
 * init must run after spawning; it sets hp, speed, colour, sprite and spacing radius, and resets
 * the HP digits and the colour-change tips. Each Update advances m_distanceOfPath, takes on the
 * speed of the disc ahead (set with setforwardDisc) once it is within two radii, and places the
 * object with DiscPath. Hits go through onDmg into changeHp, which calls onDead when hp falls
 * below 1; onReCycle removes a disc without the death sound, effect or coin update.
 */
using System.Collections.Generic;
using UnityEngine;

public class Disc : MonoBehaviour
{
    public GameDeclare.EFoodGeneralAndBoss att_foodType { get; set; }

    [SerializeField]
    protected SpriteRenderer m_spriteRenderer;
    protected float m_generalRadius = 0.5f;
    protected float m_bossRadius = 1f;
    /// <summary>
    /// Half the spacing kept between neighbouring discs; init picks m_generalRadius or m_bossRadius
    /// from the level type.
    /// </summary>
    protected float m_suitRadius;

    public SpriteRenderer att_discSpriteRenderer
    {
        get { return m_discSpriteRenderer; }
        set { m_discSpriteRenderer = value; }
    }
    [SerializeField]
    protected SpriteRenderer m_discSpriteRenderer;
    public GameDeclare.EDiscAndBlockColor att_discColor
    {
        get { return m_discColor; }
        set { m_discColor = value; }
    }
    [SerializeField]
    protected GameDeclare.EDiscAndBlockColor m_discColor;
    [SerializeField]
    protected GameDeclare.ELevelType m_levelType;
    [SerializeField]
    protected GameDeclare.EFoodType m_foodType;
    [SerializeField]
    protected float m_speed = 0.5f;
    public float att_hp { get; set; }
    /// <summary>
    /// Dead means below 1, not 0, so hp 0.5 left after a hit already counts as dead.
    /// </summary>
    public bool att_isDead { get { return att_hp < 1.0f; } }

    /// <summary>
    /// Static, so one assignment pauses movement and the HP display timer of every disc at once.
    /// </summary>
    public static bool att_isPause { get; set; }
    /// <summary>
    /// Distance travelled along the path, capped at GameGlobal.att_discPathLength; the disc behind
    /// reads it to keep its spacing.
    /// </summary>
    protected float m_distanceOfPath;
    protected Disc m_forwardDisc;
    public bool att_isDizzy { get; set; }
    public bool att_isFreeze { get; set; }

    /// <summary>
    /// Speed given to init; a disc goes back to it when no skill flag is set and it is not touching
    /// the disc ahead.
    /// </summary>
    protected float m_nomalSpeed;
    protected float m_freezeSpeed;
    // PS：记录当前受到的技能影响
    protected GameDeclare.ESkillColorType m_sufferSkill;

    protected bool m_willDead;
    /// <summary>
    /// Bullets whose hit starts the colour change; filled through att_changeCorBullets and emptied
    /// by init.
    /// </summary>
    private List<GameObject> m_changeCorBullets = new List<GameObject>();
    public List<GameObject> att_changeCorBullets { get { return m_changeCorBullets; } }

    [SerializeField]
    protected List<Sprite> m_discSpriteLists = new List<Sprite>();

    [SerializeField]
    protected Animator m_discAnimator;

    [SerializeField]
    protected Sprite m_changeSprite;
    [SerializeField]
    protected DiscChangeTips m_discChangeTips;
    private bool m_is_change;
    public bool att_is_change { get { return m_is_change; } }
    /// <summary>
    /// Seconds left before the HP digits hide; each hit that does not kill resets it.
    /// </summary>
    private float m_hp_time;

    [SerializeField]
    protected DiscHp m_discHp;

    public void init(float hp, GameDeclare.EDiscAndBlockColor colorType, float speed, Sprite sprite, GameDeclare.ELevelType type, bool isChange)
    {
        att_hp = hp;
        m_discColor = colorType;
        m_levelType = type;
        m_speed = speed;
        m_nomalSpeed = speed;
        m_spriteRenderer.sprite = sprite;
        // With radii 0.5 and 1, a general-level disc starts following the disc ahead at a gap of
        // 1.0, a boss-level disc at 2.0.
        m_suitRadius = type == GameDeclare.ELevelType.e_general_level ? m_generalRadius : m_bossRadius;
        m_is_change = isChange;

        m_changeCorBullets.Clear();
        if (m_is_change)
        {
            m_discSpriteRenderer.sprite = m_changeSprite;
            if (m_discChangeTips != null)
            {
                m_discChangeTips.init(this, true, m_discColor);
            }
        }
        else
        {
            EDiscSkin curDiscSkin = PlayerData.getCurDiscSkin();
            // The skin's enum value indexes the list directly, so m_discSpriteLists needs one
            // sprite per skin value in enum order.
            m_discSpriteRenderer.sprite = m_discSpriteLists[(int)curDiscSkin];
            if (m_discChangeTips != null)
            {
                m_discChangeTips.init(this, false, GameDeclare.EDiscAndBlockColor.e_none);
            }
        }

        m_discHp.init();
    }

    public Animator getDiscAnimator()
    {
        return m_discAnimator;
    }

    public SpriteRenderer getDiscRenderer()
    {
        return m_spriteRenderer;
    }

    public void setforwardDisc(Disc disc)
    {
        m_forwardDisc = disc;
    }

    /// <summary>
    /// Dizziness wins over freeze and freeze over normal speed; the flags are not cleared here, so
    /// the caller clears the flag that has ended before calling.
    /// </summary>
    public void recoverSpeedFromSkill()
    {
        if (att_isDizzy)
        {
            m_speed = 0;
        }
        else if (att_isFreeze)
        {
            m_speed = m_freezeSpeed;
        }
        else
        {
            m_speed = m_nomalSpeed;
        }
    }

    public float getCurrentSpeed()
    {
        return m_speed;
    }

    public bool getIsWillDead()
    {
        return m_willDead;
    }

    public void setIsWillDead(bool state)
    {
        m_willDead = state;
    }

    public GameDeclare.EDiscAndBlockColor getDiscColor()
    {
        return m_discColor;
    }

    public void onDmg(GameObject attacker)
    {
        Bullet bullet = attacker.GetComponent<Bullet>();
        if (bullet == null)
        {
            Debug.LogError("bullte == null");
            return;
        }

        // changeHp may already have destroyed the disc; the colour-change check below runs only
        // when it survived.
        bool is_dead = changeHp(bullet.getDmgValue());
        if (!is_dead && (m_changeCorBullets.Count>0))
        {
            for (int i = 0; i < m_changeCorBullets.Count; i++)
            {
                // Matching by reference finds the bullet that hit; removing it means each listed
                // bullet starts the change at most once, and break stops the loop because RemoveAt
                // shifts the later entries.
                if (m_changeCorBullets[i] == attacker)
                {
                    if (m_discChangeTips != null)
                    {
                        m_discChangeTips.action();
                    }
                    m_changeCorBullets.RemoveAt(i);
                    break;
                }
            }
        }
    }

    public void onDead(GameObject attacker = null)
    {
        AudioMng.Instance.playClipOnceEffect(GameDeclare.EAudioClip.e_panzixiaochu);
        finishEffect();
        BattleLogic.Instance.eatFunc(att_foodType);
        BattleLogic.Instance.updateLevelCoin();
        // BattleMng drops the disc from its records before Destroy removes the object.
        BattleMng.Instance.removeDisc(this, true);
        Destroy(gameObject);
    }

    // 回收
    public void onReCycle()
    {
        // Unlike onDead this passes false, calls letDiscSlipFunc, and plays no sound, effect or
        // coin update.
        BattleMng.Instance.removeDisc(this, false);
        BattleMng.Instance.letDiscSlipFunc();
        Destroy(gameObject);
    }

    public bool changeHp(float dmg)
    {
        att_hp -= dmg;
        if (att_isDead)
        {
            onDead();
            return true;
        }
        // The shown value is truncated: hp 7.8 shows as 7.
        m_discHp.show((int)att_hp);

        m_hp_time = GameCfgInst.m_discHpShowTime;
        return false;
    }

    public void onPuipleSkill()
    {
        att_isDizzy = true;
        // Stopping at once; recoverSpeedFromSkill keeps speed at 0 as long as att_isDizzy stays
        // set.
        m_speed = 0;
        m_sufferSkill = GameDeclare.ESkillColorType.e_puipleDizzySkill;
    }

    public void onBlueSkill( float percent)
    {
        att_isFreeze = true;
        // The freeze speed is a share of normal speed, for example 0.5 × 0.4 = 0.2 per second. It
        // is recorded always, so a plate that dizziness stops now moves at it when that ends.
        m_freezeSpeed = m_nomalSpeed * percent;
        // A disc already at speed 0, from dizziness or from following a stopped disc, keeps 0;
        // only a moving disc slows now and records freeze as its current skill.
        if (m_speed != 0)
        {
            m_speed = m_freezeSpeed;
            m_sufferSkill = GameDeclare.ESkillColorType.e_blueFreezeSkill;
        }
    }

    private void finishEffect()
    {
        GameObject tEffect = GameObject.Instantiate(BattleMng.Instance.m_DiscDeadEffect);
        tEffect.transform.SetParent(BattleMng.Instance.m_bulletsRoot);
        tEffect.transform.position = transform.position;
        tEffect.AddComponent<AutoDead>().setLifeTime(1.5f);
    }

    // 更新食物在路径上总体移动
    private void updateMoveOnPath()
    {
        if (m_forwardDisc != null)
        {
            // Example with radius 0.5: the disc ahead at 3.2 and this one at 2.4 give a gap of
            // 0.8, below 1.0, so this disc follows.
            float dis = m_forwardDisc.m_distanceOfPath - m_distanceOfPath;
            if (dis <= m_suitRadius * 2)
            {
                // Copying the speed ahead, even 0, keeps a queue from overlapping, so a dizzy or
                // frozen disc slows every touching disc behind it.
                m_speed = m_forwardDisc.getCurrentSpeed();
            }
            else if (!att_isDizzy && !att_isFreeze)
            {
                // A disc that has fallen back out of range returns to normal speed only when
                // neither skill flag is set.
                m_speed = m_nomalSpeed;
            }
        }

        // Example: speed 0.5 and a frame of 0.02 seconds move the disc 0.01 along the path.
        m_distanceOfPath += m_speed * Time.deltaTime;
        if (m_distanceOfPath >= GameGlobal.att_discPathLength)
        {
            m_distanceOfPath = GameGlobal.att_discPathLength;
        }
        transform.position = DiscPath.Instance.lerpPosByLen_static(m_distanceOfPath);
    }

    void Start()
    {

    }

    void Update()
    {
        if (att_isPause)
        {
            return;
        }

        updateMoveOnPath();
        updateHpShow();
    }

    void updateHpShow()
    {
        // A timer of 0 means the digits are already hidden, so nothing is counted.
        if (m_hp_time>0)
        {
            m_hp_time -= Time.deltaTime;
            if (m_hp_time <= 0)
            {
                m_hp_time = 0;

                m_discHp.hide();
            }
        }
    }
}
