/// <summary>
/// Slows the plate to m_resultNum of its speed for m_durationTime.
/// </summary>
public class BlueFreezeSkill : DiscSkill
{
    protected override void startSkill()
    {
        m_disc.onBlueSkill(m_data.m_resultNum);
    }

    protected override void stopSkill()
    {
        m_disc.att_isFreeze = false;
        m_disc.recoverSpeedFromSkill();
    }
}
