/*
 * Settings panel with three switches: music, sound effects and language. Each setting is read from
 * and saved to PlayerData, and each pair of GameObjects shows exactly one state icon. initSetting
 * syncs the icons with the saved values. Each toggle reads the saved value, flips it, applies it
 * to AudioMng or GameGlobal, updates the icons and plays a click. Opening and closing are animated
 * like the other panels.
 */
using System.Collections;
using UnityEngine;

public class SettingUI : MonoBehaviour
{
    [SerializeField]
    private GameObject m_soundOpenImg;
    [SerializeField]
    private GameObject m_soundCloseImg;
    [SerializeField]
    private GameObject m_effectOpenImg;
    [SerializeField]
    private GameObject m_effectCloseImg;
    [SerializeField]
    private GameObject m_cnObj;
    [SerializeField]
    private GameObject m_enObj;
    [SerializeField]
    private Animator m_animator;

	/// <summary>
	/// Call before showing the panel, since the toggles update the icons only for their own
	/// changes.
	/// </summary>
	public void initSetting()
	{
		bool isSoundOpen = PlayerData.getSoundSetting() == GameDeclare.ESoundState.e_open;
		bool isEffectOpen = PlayerData.getEffectSoundSetting() == GameDeclare.ESoundState.e_open;
		bool isEnglish = PlayerData.GetCurrentLan() == GameDeclare.ELanguage.e_en;
		this.m_soundOpenImg.SetActive(isSoundOpen);
		this.m_soundCloseImg.SetActive(!isSoundOpen);
		this.m_effectOpenImg.SetActive(isEffectOpen);
		this.m_effectCloseImg.SetActive(!isEffectOpen);
		this.m_enObj.SetActive(isEnglish);
		this.m_cnObj.SetActive(!isEnglish);
	}

	public void closeSetting()
	{
		// Set before the close animation starts, not after the object is hidden.
		UIMng.Instance.att_showMain = true;
		AudioMng.Instance.playClipOnceEffect(GameDeclare.EAudioClip.e_set);
		this.m_animator.Play("close", 0, 0f);
		// Waits one second so the "close" animation can play before the object is deactivated.
		base.StartCoroutine(this.hideAfter(1f));
	}

	private IEnumerator hideAfter(float time)
	{
        yield return new WaitForSeconds(time);
        base.gameObject.SetActive(false);
    }

	/// <summary>
	/// Any saved language other than e_en counts as not English and switches to e_ch. The setting
	/// is written both to PlayerData and to GameGlobal.
	/// </summary>
	public void toggleLan()
	{
		if (PlayerData.GetCurrentLan() == GameDeclare.ELanguage.e_en)
		{
			this.m_enObj.SetActive(false);
			this.m_cnObj.SetActive(true);
			PlayerData.SetCurrentLan(GameDeclare.ELanguage.e_ch);
			GameGlobal.SetSysLan(GameDeclare.ELanguage.e_ch);
		}
		else
		{
			this.m_enObj.SetActive(true);
			this.m_cnObj.SetActive(false);
			PlayerData.SetCurrentLan(GameDeclare.ELanguage.e_en);
			GameGlobal.SetSysLan(GameDeclare.ELanguage.e_en);
		}
		AudioMng.Instance.playClipOnceEffect(GameDeclare.EAudioClip.e_set);
	}

	/// <summary>
	/// The audio manager is switched before the setting is saved; the click sound plays after the
	/// change in either branch.
	/// </summary>
	public void toggleSound()
	{
		if (PlayerData.getSoundSetting() == GameDeclare.ESoundState.e_open)
		{
			AudioMng.Instance.toggleMainAudio(GameDeclare.ESoundState.e_close);
			PlayerData.setSoundSetting(GameDeclare.ESoundState.e_close);
			this.m_soundOpenImg.SetActive(false);
			this.m_soundCloseImg.SetActive(true);
		}
		else
		{
			AudioMng.Instance.toggleMainAudio(GameDeclare.ESoundState.e_open);
			PlayerData.setSoundSetting(GameDeclare.ESoundState.e_open);
			this.m_soundOpenImg.SetActive(true);
			this.m_soundCloseImg.SetActive(false);
		}
		AudioMng.Instance.playClipOnceEffect(GameDeclare.EAudioClip.e_set);
	}

	/// <summary>
	/// Same pattern as toggleSound, applied to the effect channel and its own saved setting.
	/// </summary>
	public void toggleEffectSound()
	{
		if (PlayerData.getEffectSoundSetting() == GameDeclare.ESoundState.e_open)
		{
			AudioMng.Instance.toggleEffectAudio(GameDeclare.ESoundState.e_close);
			PlayerData.setEffectSoundSetting(GameDeclare.ESoundState.e_close);
			this.m_effectOpenImg.SetActive(false);
			this.m_effectCloseImg.SetActive(true);
		}
		else
		{
			AudioMng.Instance.toggleEffectAudio(GameDeclare.ESoundState.e_open);
			PlayerData.setEffectSoundSetting(GameDeclare.ESoundState.e_open);
			this.m_effectOpenImg.SetActive(true);
			this.m_effectCloseImg.SetActive(false);
		}
		AudioMng.Instance.playClipOnceEffect(GameDeclare.EAudioClip.e_set);
	}

	private void Start()
	{
	}

	private void OnEnable()
	{
		this.m_animator.Play("open", 0, 0f);
	}
}
