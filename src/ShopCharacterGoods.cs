/*
 * Shop entry for a character, with its type and button; initCharacter has an empty body.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopCharacterGoods : MonoBehaviour
{
    [SerializeField]
    GameDeclare.ECharacterType m_characterType = GameDeclare.ECharacterType.e_none;
    [SerializeField]
    Button m_btn;

    public void initCharacter(bool isUsed)
    {
    }
}
