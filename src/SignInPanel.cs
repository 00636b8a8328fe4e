/*
 * Opens the sign-in grid and forwards clicks to UIMng. openPanel fills eight cells, giving cell 7
 * the same day-7 config as cell 6, and shows one of those two cells depending on
 * PlayerData.m_first_seven. It requires at least eight cells and seven config entries. Signing in
 * closes this panel, opens the claim panel and marks the main screen as seen.
 */
using GameCfg;
using System.Collections.Generic;
using UnityEngine;

public class SignInPanel : MonoBehaviour
{
	public List<SignInItem> m_signInItemList;

	private void Start()
	{
	}

	public void openPanel()
	{
		base.gameObject.SetActive(true);
		for (int i = 0; i < 8; i++)
		{
			// Cell 7 is a second day-7 cell that reuses config entry 6.
			if (i == 7)
			{
				this.m_signInItemList[i].init(GameCfgInst.Instance.m_signInPropertyList[6]);
			}
			else
			{
				this.m_signInItemList[i].init(GameCfgInst.Instance.m_signInPropertyList[i]);
			}
		}
		// The first week shows cell 6 for day 7, and later weeks show cell 7.
		if (PlayerData.m_first_seven)
		{
			this.m_signInItemList[7].gameObject.SetActive(true);
			this.m_signInItemList[6].gameObject.SetActive(false);
		}
		else
		{
			this.m_signInItemList[7].gameObject.SetActive(false);
			this.m_signInItemList[6].gameObject.SetActive(true);
		}
	}

	public void closePanel()
	{
		base.gameObject.SetActive(false);
	}

	public void closeOnClick()
	{
		UIMng.Instance.closeSignInUI();
	}

	public void signInOnClick()
	{
		UIMng.Instance.closeSignInUI();
		UIMng.Instance.openSignInGetUI();
		AudioMng.Instance.playClipOnceEffect(GameDeclare.EAudioClip.e_sign_to_get);
		// Sets the flag only when it is not already set.
		if (!PlayerData.IsFirstLookMain())
		{
			PlayerData.setFirstLookMain();
		}
	}
}
