/// <summary>
/// Red critical hit: only its hurt effect shows here; BattleMng applies the damage multiplier.
/// </summary>
public class RedFlameSkill : DiscSkill
{
}
