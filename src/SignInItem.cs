/*
 * Sets one day cell of the sign-in grid from its config state and shows the day's text in both
 * languages. Lock shows the mask and hides the sign icon, Geted shows only the sign icon, and Get
 * hides both. Any other state leaves the visuals as they were. Each reference is null-checked, so
 * a cell may omit any of them.
 */
using GameCfg;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SignInItem : MonoBehaviour
{
	public MultiLanText m_des;
	public Image m_signIcon;
	public Image m_mask;

	private void Start()
	{
	}

	public void init(SignInProperty pro)
	{
		switch (pro.m_state)
		{
		case EnumSignState.e_Ess_Lock:
			if (this.m_mask != null)
			{
				this.m_mask.gameObject.SetActive(true);
			}
			if (this.m_signIcon != null)
			{
				this.m_signIcon.gameObject.SetActive(false);
			}
			break;
		case EnumSignState.e_Ess_Geted:
			if (this.m_mask != null)
			{
				this.m_mask.gameObject.SetActive(false);
			}
			if (this.m_signIcon != null)
			{
				this.m_signIcon.gameObject.SetActive(true);
			}
			break;
		case EnumSignState.e_Ess_Get:
			if (this.m_mask != null)
			{
				this.m_mask.gameObject.SetActive(false);
			}
			if (this.m_signIcon != null)
			{
				this.m_signIcon.gameObject.SetActive(false);
			}
			break;
		}
		if (this.m_des != null)
		{
			this.m_des.setText(new List<string>
			{
				pro.m_en_des,
				pro.m_cn_des
			});
		}
	}
}
