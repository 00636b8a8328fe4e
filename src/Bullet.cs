using GameDeclare;
using UnityEngine;

/// <summary>
/// Flies to its plate; on arrival it damages it, shows the hurt effect and starts the skill it
/// carries. Gone on a hit, when the plate is gone or dead, or after the bullet's live time.
/// </summary>
public class Bullet : MonoBehaviour
{
    public static bool att_isPause { get; set; }

    private Disc m_target;
    private float m_speed;
    private float m_dmg;
    private EDiscAndBlockColor m_color;
    private SkillStruct m_skillData;
    private float m_liveTime;

    public void init(Disc target, float speed, float dmg, EDiscAndBlockColor color, SkillStruct data)
    {
        m_target = target;
        m_speed = speed;
        m_dmg = dmg;
        m_color = color;
        m_skillData = data;
        m_liveTime = 0;
    }

    public float getDmgValue()
    {
        return m_dmg;
    }

    void Update()
    {
        if (att_isPause) return;
        m_liveTime += Time.deltaTime;
        // A plate killed earlier this frame is gone too.
        if (m_target == null || m_target.att_isDead || m_liveTime > GameCfgInst.Instance.m_battleCfg.m_bulletMaxLiveTime)
        {
            Destroy(gameObject);
            return;
        }

        Vector3 offset = m_target.transform.position - transform.position;
        float step = m_speed * Time.deltaTime;
        if (offset.magnitude > step)
        {
            transform.position += offset.normalized * step;
            return;
        }

        transform.position = m_target.transform.position;
        m_target.onDmg(gameObject);
        BattleMng.Instance.genDiscGeneralHurtEffect(m_color, transform.position);
        if (m_skillData != null)
        {
            // The component BattleMng armed on the plate when it fired this bullet.
            DiscSkill skill = null;
            switch (m_skillData.m_skillType)
            {
                case ESkillColorType.e_redFlameSkill: skill = m_target.GetComponent<RedFlameSkill>(); break;
                case ESkillColorType.e_blueFreezeSkill: skill = m_target.GetComponent<BlueFreezeSkill>(); break;
                case ESkillColorType.e_yellowLightingSkill: skill = m_target.GetComponent<YellowLightingSkill>(); break;
                case ESkillColorType.e_greenToxicosisSkill: skill = m_target.GetComponent<GreenToxicosisSkill>(); break;
                case ESkillColorType.e_puipleDizzySkill: skill = m_target.GetComponent<PuipleDizzySkill>(); break;
            }
            if (skill != null) skill.onSkill(m_skillData);
        }
        Destroy(gameObject);
    }
}
