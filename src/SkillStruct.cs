/// <summary>
/// The skill a bullet carries to its plate; m_skillType e_none means none.
/// </summary>
public class SkillStruct
{
    public float m_dmg;             // total damage of the skill
    public float m_durationTime;    // how long the effect lasts
    public float m_range;           // plates reached (yellow)
    public float m_resultNum;       // speed share (blue), damage share (green, yellow)
    public GameDeclare.ESkillColorType m_skillType;
}
