/*
 * Shows the reward for the current sign-in day and lets the player claim it once. openPanel picks
 * the config entry for the 1-based PlayerData.m_cursign_index and activates one of three
 * sub-panels: roles when the entry has characters, otherwise props, otherwise coins. get claims
 * through PlayerData, plays the coin effect only for coin rewards and hides the panel after 1.4
 * seconds. share logs an analytics event and opens a Facebook share.
 */
using GameCfg;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SignInGetPanel : MonoBehaviour
{
	public MultiLanText m_des;
	public GameObject m_coinPanel;
	public GameObject m_propPanel;
	public GameObject m_rolePanel;
	public ParticleSystem m_jinbiEffect;
	public List<Image> m_propIconList;
	public List<Text> m_propNumList;
	public List<Sprite> m_propSpriteList;
	private bool m_is_get;

	private void Start()
	{
	}

	private void setProp(SignInProperty pro)
	{
		int index = 0;
		// Slots left from an earlier reward are hidden first.
		foreach (Image icon in this.m_propIconList)
		{
			icon.gameObject.SetActive(false);
		}
		// Fills slots in the dictionary's enumeration order; each visible slot gets a count label
		// and an icon.
		using (Dictionary<GameDeclare.EItemType, int>.Enumerator enumerator = pro.m_items.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				KeyValuePair<GameDeclare.EItemType, int> current = enumerator.Current;
				this.m_propIconList[index].gameObject.SetActive(true);
				this.m_propNumList[index].text = "x" + current.Value;
				// Item enum values start at 1, so type 3 uses m_propSpriteList[2].
				this.m_propIconList[index].overrideSprite = this.m_propSpriteList[(int)current.Key - 1];
				index++;
				// Entries beyond the number of icon slots are not shown; m_propNumList needs at
				// least as many entries as m_propIconList.
				if (index >= this.m_propIconList.Count)
				{
					break;
				}
			}
		}
	}

	private void _openPanel(SignInProperty pro)
	{
		// Roles take priority over items, and items over coins, even when an entry has several.
		if (pro.m_characteres.Count > 0)
		{
			this.m_rolePanel.gameObject.SetActive(true);
			this.m_des.setText(new List<string>
			{
				"Get new roles",
				"获得新的角色"
			});
		}
		else if (pro.m_items.Count > 0)
		{
			this.m_propPanel.gameObject.SetActive(true);
			this.setProp(pro);
			this.m_des.setText(new List<string>
			{
				"Get props",
				"获得道具"
			});
		}
		else
		{
			this.m_coinPanel.gameObject.SetActive(true);
			this.m_des.setText(new List<string>
			{
				"Get coins",
				"获得金币"
			});
		}
	}

	public void openPanel()
	{
		this.m_is_get = false;
		this.m_jinbiEffect.gameObject.SetActive(false);
		base.gameObject.SetActive(true);
		// All three sub-panels are hidden first so only the one chosen below is visible.
		this.m_coinPanel.gameObject.SetActive(false);
		this.m_propPanel.gameObject.SetActive(false);
		this.m_rolePanel.gameObject.SetActive(false);
		// Day 1 reads entry 0; a day index of 0 would give -1 and fail the list lookup.
		int signIndex = PlayerData.m_cursign_index - 1;
		SignInProperty signInProperty = GameCfgInst.Instance.m_signInPropertyList[signIndex];
		// Index 6 is day 7.
		if (signIndex == 6)
		{
			// Once the first seven-day round is done, a day-7 claim skips the roles branch and shows
			// only props or coins.
			if (PlayerData.m_first_seven)
			{
				if (signInProperty.m_items.Count > 0)
				{
					this.m_propPanel.gameObject.SetActive(true);
					this.setProp(signInProperty);
					this.m_des.setText(new List<string>
					{
						"Get props",
						"获得道具"
					});
				}
				else
				{
					this.m_coinPanel.gameObject.SetActive(true);
					this.m_des.setText(new List<string>
					{
						"Get coins",
						"获得金币"
					});
				}
			}
			else
			{
				this._openPanel(signInProperty);
			}
		}
		else
		{
			this._openPanel(signInProperty);
		}
	}

	public void get()
	{
		if (this.m_is_get)
		{
			return;
		}
		AudioMng.Instance.playClipOnceEffect(GameDeclare.EAudioClip.e_sign_get);
		this.m_is_get = true;
		// The coin effect only plays when the coin sub-panel was the one shown.
		if (this.m_coinPanel.gameObject.activeSelf)
		{
			this.m_jinbiEffect.gameObject.SetActive(true);
		}
		// Days above 7 are not claimed through getSign; the panel still closes after the delay.
		if (PlayerData.m_cursign_index <= 7)
		{
			PlayerData.getSign(PlayerData.m_cursign_index - 1);
		}
		Debug.Log("领取奖励");
		TimerManager.Instance.AddTimer(1.4f, false, 0, delegate(object[] param)
		{
			base.gameObject.SetActive(false);
		}, new object[0]);
	}

	public void share()
	{
		MyUmeng.AnalyticsEvent_Common("Event_Code_10");
		Debug.Log("分享奖励");
		MyFacebook.Share();
	}
}
