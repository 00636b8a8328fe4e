/*
 * Runs a prize wheel whose items sit on a ring of fixed positions. openPanel binds each LuckItem
 * to the prize config at the same index, puts it in its slot and resets the buttons. goLuck shows
 * a rewarded video, and its completion callback picks a prize by a weighted roll, then plays the
 * spin animation and sound for a computed time. A timer then awards the prize through get and
 * rotates the items so the winner sits at slot 4. The go and close buttons stay disabled from the
 * spin until openPanel runs again.
 */
using GameCfg;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LuckPanel : MonoBehaviour
{
	public Button m_closeBtn;
	public Button m_goBtn;
	public Sprite m_goSp;
	public Sprite m_noSp;
	public Sprite m_coinSprite;
	public List<Sprite> m_propSprites;
	public List<Sprite> m_foodSprites;
	public List<LuckItem> m_itemList;
	public Animator m_animator;
	/// <summary>
	/// Seconds the spin spends on one slot; both the full rounds and the final steps in
	/// _goLuckComplete are priced in these units.
	/// </summary>
	private static readonly float m_spanTime = 0.17f;
	/// <summary>
	/// Ring positions in clockwise order, starting at top center; slot 4 is bottom center, where
	/// the won item ends up.
	/// </summary>
	private static readonly Vector3[] m_pos = new Vector3[]
	{
		new Vector3(3f, 180f, 0f),
		new Vector3(265f, 180f, 0f),
		new Vector3(265f, -5f, 0f),
		new Vector3(265f, -190f, 0f),
		new Vector3(3f, -190f, 0f),
		new Vector3(-265f, -190f, 0f),
		new Vector3(-265f, -5f, 0f),
		new Vector3(-265f, 180f, 0f)
	};

	private void Start()
	{
	}

	public void openPanel()
	{
		List<PrizeProperty> prizePropertyList = GameCfgInst.Instance.m_prizePropertyList;
		// Needs the prize list to have at least as many entries as m_itemList, and m_pos to have a
		// slot for each item.
		for (int i = 0; i < this.m_itemList.Count; i++)
		{
			this.m_itemList[i].init(prizePropertyList[i]);
			this.m_itemList[i].transform.localPosition = LuckPanel.m_pos[i];
		}
		this.m_goBtn.enabled = true;
		this.m_goBtn.image.overrideSprite = this.m_goSp;
		this.m_closeBtn.gameObject.SetActive(true);
		base.gameObject.SetActive(true);
	}

	public void closePanel()
	{
		AudioMng.Instance.playClipOnceEffect(GameDeclare.EAudioClip.e_set);
		base.gameObject.SetActive(false);
	}

	private void _goLuckComplete()
	{
		this.m_closeBtn.gameObject.SetActive(false);
		this.m_goBtn.enabled = false;
		this.m_goBtn.image.overrideSprite = this.m_noSp;
		List<PrizeProperty> prizePropertyList = GameCfgInst.Instance.m_prizePropertyList;
		int index = 0;
		int total = 0;
		List<int> rangeEnds = new List<int>();
		// Builds cumulative upper bounds from each prize's m_rate; e.g. rates 10, 20, 30 give ends
		// 10, 30, 60, so a roll of 25 falls in 11..30 and picks index 1.
		for (int i = 0; i < this.m_itemList.Count; i++)
		{
			total += prizePropertyList[i].m_rate;
			rangeEnds.Add(total);
		}
		// One more range, 100 wide, follows the prize ranges; its position equals
		// m_itemList.Count.
		total += 100;
		rangeEnds.Add(total);
		// The int overload of Random.Range excludes its max, so the roll is 1..100; if no range
		// contains it, index stays 0.
		int roll = UnityEngine.Random.Range(1, 101);
		int rangeStart = 1;
		for (int j = 0; j < rangeEnds.Count; j++)
		{
			int rangeEnd = rangeEnds[j];
			if (roll >= rangeStart && roll <= rangeEnd)
			{
				index = j;
				break;
			}
			rangeStart = rangeEnd + 1;
		}
		Debug.Log("抽到了 :" + index);
		float duration = 0f;
		int targetIndex = 4;
		int slotCount = 8;
		// Slots still to move so the winner stops on slot 4, wrapped into 0..7; e.g. index 6 gives
		// 4 - 6 = -2, then 6.
		int steps = targetIndex - index;
		if (steps < 0)
		{
			steps += slotCount;
		}
		int rounds = GameCfgInst.m_luckRotatingNums[UnityEngine.Random.Range(0, GameCfgInst.m_luckRotatingNums.Length)];
		Debug.Log("转动 :" + rounds);
		// E.g. rounds 3 and steps 6 give 3*8*0.17 + 6*0.17 = 4.08 + 1.02 = 5.1 seconds, used for
		// both the spin sound and the stop timer.
		duration = rounds * slotCount * LuckPanel.m_spanTime + steps * LuckPanel.m_spanTime;
		Debug.Log("时间 :" + duration);
		this.m_animator.enabled = true;
		this.m_animator.Play("Luck", 0, 0f);
		AudioMng.Instance.playClipOnceEffectTime(GameDeclare.EAudioClip.e_luck_action, duration);
		TimerManager.Instance.AddTimer(duration, false, 0, delegate(object[] param)
		{
			AudioMng.Instance.playClipOnceEffect(GameDeclare.EAudioClip.e_luck_stop);
			this.m_animator.enabled = false;
			// get has to run before the loop below, which advances the captured index.
			this.get(index);
			int slot = targetIndex;
			// Walks the prizes from the winner and the slots from 4 together, wrapping both, so
			// the winner lands at bottom center and the rest follow clockwise.
			for (int k = 0; k < this.m_itemList.Count; k++)
			{
				this.m_itemList[index].transform.localPosition = LuckPanel.m_pos[slot];
				index++;
				if (index >= this.m_itemList.Count)
				{
					index = 0;
				}
				slot++;
				if (slot >= this.m_itemList.Count)
				{
					slot = 0;
				}
			}
		}, new object[0]);
	}

	private void _goLuckInComplete()
	{
		UIMng.Instance.openMsgPanel(GameCfgInst.m_luckAdsCompleteEn, GameCfgInst.m_luckAdsCompleteCn);
	}

	public void goLuck()
	{
		// The spin only starts from the ad-completion callback; an ad that does not complete shows
		// a message instead.
		Ads.OpenIncentivizedVideoAds(this._goLuckComplete, this._goLuckInComplete);
	}

	private void get(int index)
	{
		List<PrizeProperty> prizePropertyList = GameCfgInst.Instance.m_prizePropertyList;
		PrizeProperty pro = prizePropertyList[index];
		EnumPrizeType type = pro.m_type;
		// A food prize that is already owned or used is paid as coins with the same m_num. pro
		// itself is not changed, so the result panel still receives the food entry.
		if (type == EnumPrizeType.e_pt_food)
		{
			GameDeclare.ESkipGoodsState foodState = PlayerData.getFoodState(pro.m_food_type);
			if (foodState == GameDeclare.ESkipGoodsState.e_used || foodState == GameDeclare.ESkipGoodsState.e_own)
			{
				type = EnumPrizeType.e_pt_coin;
			}
		}
		switch (type)
		{
		case EnumPrizeType.e_pt_coin:
			PlayerData.changeCoinCount(pro.m_num);
			BattleLogic.Instance.setCoinShow();
			UIMng.Instance.att_lvUpUIPanel.setCoin();
			break;
		case EnumPrizeType.e_pt_food:
			PlayerData.setFoodState(pro.m_food_type, GameDeclare.ESkipGoodsState.e_own);
			break;
		case EnumPrizeType.e_pt_prop:
		{
			int count = PlayerData.GetItemCount(pro.m_item_type) + pro.m_num;
			PlayerData.SetItemCount(pro.m_item_type, count);
			break;
		}
		}
		// Set to 900 after every award, whatever its type.
		PlayerData.m_luckTime = 900f;
		// The result panel opens 1.5 seconds after the reward is granted.
		TimerManager.Instance.AddTimer(1.5f, false, 0, delegate(object[] param)
		{
			UIMng.Instance.openLuckGetPanel(pro);
		}, new object[0]);
	}
}
