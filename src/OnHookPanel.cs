/*
 * Shows an amount of coins the player can claim once, and optionally doubles it. Watching a
 * rewarded video doubles the shown amount. Claiming credits the coins, saves the time string under
 * "LANDTIME" in PlayerPrefs, plays a coin effect and closes the UI through UIMng after 1.4
 * seconds. Closing opens the sign-in UI when PlayerData.m_openSignIn is set.
 */
using GameCfg;
using System;
using UnityEngine;
using UnityEngine.UI;

public class OnHookPanel : MonoBehaviour
{
	public Text m_revenueNumText;
	public ParticleSystem m_jinbiEffect;
	private int m_num;
	private string m_time;
	private bool m_is_get;

	private void Start()
	{
	}

	public void openPanel(int num, string time)
	{
		// Resets the claim guard so a reopened panel can be claimed again.
		this.m_is_get = false;
		this.m_jinbiEffect.gameObject.SetActive(false);
		base.gameObject.SetActive(true);
		this.m_num = num;
		this.m_time = time;
		this.m_revenueNumText.text = this.m_num.ToString();
	}

	public void closePanel()
	{
		base.gameObject.SetActive(false);
		if (PlayerData.m_openSignIn)
		{
			UIMng.Instance.openSignInUI();
		}
	}

	private void adsCompleted()
	{
		// E.g. 150 becomes 300; the doubled value is what getBtnOnClick credits.
		this.m_num *= 2;
		this.m_revenueNumText.text = this.m_num.ToString();
	}

	private void adsInCompleted()
	{
		UIMng.Instance.openMsgPanel(GameCfgInst.m_onHookAdsCompleteEn, GameCfgInst.m_onHookAdsCompleteCn);
	}

	public void adsBtnOnClick()
	{
		AudioMng.Instance.playClipOnceEffect(GameDeclare.EAudioClip.e_set);
		Ads.OpenIncentivizedVideoAds(this.adsCompleted, this.adsInCompleted);
	}

	public void getBtnOnClick()
	{
		// Blocks a second credit during the 1.4-second delay before the panel closes.
		if (this.m_is_get)
		{
			return;
		}
		AudioMng.Instance.playClipOnceEffect(GameDeclare.EAudioClip.e_onhook_get);
		this.m_is_get = true;
		PlayerData.changeCoinCount(this.m_num);
		PlayerPrefs.SetString("LANDTIME", this.m_time);
		this.m_jinbiEffect.gameObject.SetActive(true);
		TimerManager.Instance.AddTimer(1.4f, false, 0, delegate(object[] param)
		{
			UIMng.Instance.closeOnHookUI();
		}, new object[0]);
	}
}
