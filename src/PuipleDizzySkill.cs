/// <summary>
/// Stuns the plate for m_durationTime; plate generation waits meanwhile.
/// </summary>
public class PuipleDizzySkill : DiscSkill
{
    protected override void startSkill()
    {
        m_disc.onPuipleSkill();
        BattleMng.Instance.onPuipleSkillCheckPauseGenDisc();
    }

    protected override void stopSkill()
    {
        m_disc.att_isDizzy = false;
        m_disc.recoverSpeedFromSkill();
        BattleMng.Instance.onFinishPuipleSkill();
    }
}
