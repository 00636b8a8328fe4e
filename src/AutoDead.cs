using UnityEngine;

/// <summary>
/// Destroys its object once its life time is over.
/// </summary>
public class AutoDead : MonoBehaviour
{
    private float m_lifeTime;

    public void setLifeTime(float t)
    {
        m_lifeTime = t;
    }

    void Update()
    {
        m_lifeTime -= Time.deltaTime;
        if (m_lifeTime <= 0)
        {
            Destroy(gameObject);
        }
    }
}
