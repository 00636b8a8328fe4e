/*
 * Each frame, turns a mouse press into a click on the Block under the pointer, unless pauseRun has
 * set the pause flag.
 */
using UnityEngine;

public class PlayerCtrl : MonoBehaviour
{
    public static PlayerCtrl Instance = null;

    #region MemberVar
    public Camera m_cam;
    bool m_isPause = false;
    #endregion

    public void pauseRun()
    {
        m_isPause = true;
    }

    public void continueRun()
    {
        m_isPause = false;
    }

    public void hitBlock()
    {
        if (Input.GetMouseButtonDown(0))
        {
            //广告模式中，玩家无法操作小人
            if (m_isPause) {
                return;
            }

            // Restarted on every accepted press, even when the ray then misses.
            MatchMng.Instance.startCtrlTipsCD();

            Ray ray = m_cam.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;

            // NameToLayer returns a layer index, which the shift turns into a bitmask. Layer 8,
            // for example, becomes 256.
            int layerMask = LayerMask.NameToLayer("Block");
            layerMask = 1 << layerMask;
            if( Physics.Raycast(ray,out hit,1000.0f,layerMask))
            {
                Block block = hit.collider.gameObject.GetComponent<Block>();
                // Only blocks in the e_static state accept a click.
                if (block.getBlockState() != GameDeclare.EBlockState.e_static)
                {
                    return;
                }
                block.onClick();
            }
        }
    }

    void Awake()
    {
        if (Instance != null) {
            Debug.LogError("Instance != null");
            return;
        }
        Instance = this;
    }

    void Start()
    {

    }

    void Update()
    {
        hitBlock();
    }
}
