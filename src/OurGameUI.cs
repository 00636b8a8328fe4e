/*
 * Plays the "open" animation whenever the object is enabled, and opens a fixed store page in the
 * browser on request. closeUI sets the main UI flag, plays "close" and deactivates the object
 * after one second.
 */
using System.Collections;
using UnityEngine;

public class OurGameUI : MonoBehaviour
{
	[SerializeField]
	private Animator m_animator;

	public void openPathURL()
	{
		AudioMng.Instance.playClipOnceEffect(GameDeclare.EAudioClip.e_set);
		string url = "https://play.google.com/store/apps/details?id=com.almeza.pathpursuit2";
		Application.OpenURL(url);
	}

	public void closeUI()
	{
		UIMng.Instance.att_showMain = true;
		AudioMng.Instance.playClipOnceEffect(GameDeclare.EAudioClip.e_set);
		this.m_animator.Play("close", 0, 0f);
		// The one-second wait lets the close animation play before deactivation stops the
		// animator.
		base.StartCoroutine(this.hideAfter(1f));
	}

	private IEnumerator hideAfter(float time)
	{
		yield return new WaitForSeconds(time);
		base.gameObject.SetActive(false);
	}

	private void OnEnable()
	{
		this.m_animator.Play("open", 0, 0f);
	}
}
