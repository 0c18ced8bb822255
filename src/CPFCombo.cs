/*
 * Shows the combo counter. SetCnt sets the number and plays a DOTween sequence that stretches the
 * object vertically to scale 2 and back, 0.1 seconds each way. Open and Close keep mIsOpen in step
 * with the active state so that GetOpen can report it.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CPFCombo : MonoBehaviour
{
   public Text mpComboText;
    public Transform mpComboObj;
    public GameObject mpCombo_Fx;
    bool mIsOpen;
    public void Init()
    {
        transform.localScale = new Vector3(1, 1, 1);
    }
    public void SetCnt(int tCnt)
    {
        Sequence tSequence = DOTween.Sequence();
        tSequence.Append(mpComboObj.transform.DOScale(new Vector3(1, 2, 1), 0.1f));
        tSequence.Append(mpComboObj.transform.DOScale(new Vector3(1, 1, 1), 0.1f));
        mpComboText.text = tCnt.ToString();
    }
    public void Open()
    {
        gameObject.SetActive(true);
        mIsOpen = true;
    }
    public void Close()
    {
        gameObject.SetActive(false);
        mIsOpen = false;
    }
    public bool GetOpen()
    {
        return mIsOpen;
    }
}
