/*
 * Shows a two-language message: openPanel hands the English and Chinese strings to the
 * MultiLanText in that order and activates the panel, and the optional close button plays a click
 * sound and hides it.
 */
using GameCfg;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MsgPanel : MonoBehaviour
{
	public Button m_closeBtn;
	public MultiLanText m_msg;

	private void Start()
	{
		if (this.m_closeBtn != null)
		{
			this.m_closeBtn.onClick.AddListener(delegate
			{
				AudioMng.Instance.playClipOnceEffect(GameDeclare.EAudioClip.e_set);
				this.closePanel();
			});
		}
	}

	public void openPanel(string en, string cn)
	{
		this.m_msg.setText(new List<string>
		{
			en,
			cn
		});
		base.gameObject.SetActive(true);
	}

	public void closePanel()
	{
		base.gameObject.SetActive(false);
	}
}
