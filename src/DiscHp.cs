/*
 * Shows a disc's hit points as up to three digit sprites with a bounce animation. show hides every
 * renderer, lays out the digits or two digits plus a thousands suffix, shifts m_root by how many
 * renderers are used and starts the "Move" animation when it is not already running. Update lets
 * it run for GameCfgInst.m_discHpMoveTime, then returns it to "Idle" and disables the animator.
 */
using UnityEngine;

public class DiscHp : MonoBehaviour
{
    public SpriteRenderer[] m_spRenderers = new SpriteRenderer[3];
    public GameObject m_root;
    public Animator m_hpAnimator;
    /// <summary>
    /// Seconds the Move animation has left; counted only while the animator is enabled.
    /// </summary>
    private float m_moveTimeLeft;

    // Update is called once per frame
    void Update()
    {
        if (m_hpAnimator.enabled)
        {
            if (m_moveTimeLeft <= 0)
            {
                m_moveTimeLeft = 0;
                // Rewinding to the start of Idle before disabling leaves the animator there until
                // the next show.
                m_hpAnimator.Play("Idle", 0, 0);
                m_hpAnimator.enabled = false;
            }
            else
            {
                m_moveTimeLeft -= Time.deltaTime;
            }
        }
    }

    public void init()
    {
        m_spRenderers[0].gameObject.SetActive(false);
        m_spRenderers[1].gameObject.SetActive(false);
        m_spRenderers[2].gameObject.SetActive(false);

        m_hpAnimator.enabled = false;
        m_moveTimeLeft = 0;
    }

    public void show(int num)
    {
        m_spRenderers[0].gameObject.SetActive(false);
        m_spRenderers[1].gameObject.SetActive(false);
        m_spRenderers[2].gameObject.SetActive(false);

        // Zero or negative values leave every digit hidden.
        if (num > 0)
        {
            // Values above 999 show thousands plus a suffix sprite: 12345 becomes "12" followed by
            // sprite 10. Two digits and the suffix fill the three renderers, so 99 is the most shown.
            if (num > 999)
            {
                num = Mathf.Min((int)(num * 0.001f), 99);
                char[] v_chars = num.ToString().ToCharArray();
                int i = 0;
                for (; i < v_chars.Length; i++)
                {
                    // Each character is one digit from 0 to 9 and indexes m_discHpNums; index 10
                    // holds the suffix sprite.
                    int v = System.Convert.ToInt32(v_chars[i].ToString());
                    m_spRenderers[i].gameObject.SetActive(true);
                    m_spRenderers[i].sprite = BattleMng.Instance.m_discHpNums[v];
                }

                // The loop leaves i equal to the digit count, so the suffix takes the next free
                // renderer.
                m_spRenderers[i].gameObject.SetActive(true);
                m_spRenderers[i].sprite = BattleMng.Instance.m_discHpNums[10];

                // Example: 12345 shows "12" and the suffix on three renderers, so x is 0; 5000
                // shows "5" and the suffix on two, so x is 0.155.
                if (i == 2)
                {
                    m_root.transform.localPosition = new Vector3(0, 0, -0.6f);
                }
                else if (i == 1)
                {
                    m_root.transform.localPosition = new Vector3(0.155f, 0, -0.6f);
                }
                else
                {
                    m_root.transform.localPosition = new Vector3(0.296f, 0, -0.6f);
                }
            }
            else
            {
                // Values from 1 to 999 use one renderer per digit: 456 uses three, 7 uses one.
                char[] chars = num.ToString().ToCharArray();
                int i = 0;
                for (; i < chars.Length; i++)
                {
                    int v = System.Convert.ToInt32(chars[i].ToString());
                    m_spRenderers[i].gameObject.SetActive(true);
                    m_spRenderers[i].sprite = BattleMng.Instance.m_discHpNums[v];
                }


                // Fewer digits move the root further along x: 0, 0.155 and 0.296 for three, two
                // and one.
                if (chars.Length == 3)
                {
                    m_root.transform.localPosition = new Vector3(0, 0, -0.6f);
                }
                else if (chars.Length == 2)
                {
                    m_root.transform.localPosition = new Vector3(0.155f, 0, -0.6f);
                }
                else
                {
                    m_root.transform.localPosition = new Vector3(0.296f, 0, -0.6f);
                }
            }

            // Hits while the animation runs update the digits without restarting it.
            if (!m_hpAnimator.enabled)
            {
                m_moveTimeLeft = GameCfgInst.m_discHpMoveTime;
                m_hpAnimator.enabled = true;
                m_hpAnimator.Play("Move", 0, 0);
            }
        }

    }

    public void hide()
    {
        // Only the digits are hidden; the animator and root position stay as they are.
        m_spRenderers[0].gameObject.SetActive(false);
        m_spRenderers[1].gameObject.SetActive(false);
        m_spRenderers[2].gameObject.SetActive(false);
    }
}
