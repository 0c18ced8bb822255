/*
 * Hides this title object and its linked bonus panel together.
 */
using UnityEngine;
using DG.Tweening;

public class CBonusStageTitle : MonoBehaviour
{
	public GameObject BunusPanel;

	public void Close()
	{
		this.gameObject.SetActive(false);
		BunusPanel.SetActive(false);
	}

}
