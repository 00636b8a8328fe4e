/// <summary>
/// Poison: m_dmg in all, dealt evenly over m_durationTime.
/// </summary>
public class GreenToxicosisSkill : DiscSkill
{
    protected override void updateSkill(float dt)
    {
        // A plate killed earlier this frame is only destroyed at its end.
        if (!m_disc.att_isDead) m_disc.changeHp(m_data.m_dmg * dt / m_data.m_durationTime);
    }
}
