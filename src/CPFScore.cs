/*
 * Shows a "+ score" label and slides it 20 local units down over 0.3 seconds with DOTween.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CPFScore : MonoBehaviour
{
	public Text mpText;
	public void SetScore(int tScore)
	{
		mpText.text = "+ " + tScore.ToString();
		transform.DOLocalMoveY(transform.localPosition.y - 20f, 0.3f, false);
	}
}
