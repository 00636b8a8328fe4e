/*
 * Shows or hides this panel's GameObject when init is called.
 */
using UnityEngine;

public class ShopPanel : MonoBehaviour
{
    public GameObject m_content;

    void Start()
    {

    }

    public void init(bool show)
    {
        gameObject.SetActive(show);
    }
}
