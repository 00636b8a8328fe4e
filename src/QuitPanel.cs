/*
 * Confirm dialog: OK ends the application through Application.Quit, and Cancel only hides the
 * panel.
 */
using UnityEngine;

public class QuitPanel : MonoBehaviour
{
	private void Start()
	{
	}

	public void openPanel()
	{
		base.gameObject.SetActive(true);
	}

	public void closePanel()
	{
		base.gameObject.SetActive(false);
	}

	public void onClickOk()
	{
		Application.Quit();
	}

	public void onClickCancel()
	{
		this.closePanel();
	}
}
