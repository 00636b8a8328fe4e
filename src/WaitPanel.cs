/*
 * Shows and hides its own GameObject and keeps no other state.
 */
using UnityEngine;

public class WaitPanel : MonoBehaviour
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
}
