using System.Collections.Generic;

/// <summary>
/// Lightning jumps from the hit plate to the m_range plates behind it, m_dmg to each.
/// </summary>
public class YellowLightingSkill : DiscSkill
{
    protected override void startSkill()
    {
        List<Disc> discs = BattleMng.Instance.getNextDiscs(m_disc, (int)m_data.m_range + 1);
        // The first is the hit plate itself; none when it has just died.
        for (int i = 1; discs != null && i < discs.Count; i++)
        {
            if (discs[i].att_isDead) continue;
            BattleMng.Instance.genDiscSkillHurtEffect(GameDeclare.EDiscAndBlockColor.e_yellow, discs[i].transform.position);
            discs[i].changeHp(m_data.m_dmg);
        }
    }
}
