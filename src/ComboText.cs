using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The combo number BattleUIPanel shows, with its move-up and roll animations.
/// </summary>
public class ComboText : MonoBehaviour
{
    public Text m_numberText;
    public Animator m_animator_moveUp;
    public Animator m_animator_roll;
}
