/*
 * Hosts the character select panel and the floating score labels. Create hides the panel.
 * OpenEvent shows it, tweens its Y scale to 1 over 0.2 seconds and opens the tab. The close
 * handler resets the scale to half height, unpauses the game and re-enables the bottom boxes.
 * InstScore spawns a score prefab under this panel.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CMiddleUI : MonoBehaviour
{
    public CMainUI mpMainUI;
    public CCharacters_Select mpCharSelect;
    public GameObject mpClose;
    
    public void Close()
    {
        gameObject.SetActive(false);
    }
    public void Open()
    {
        gameObject.SetActive(true);
    }
    public void Create()
    {
        mpCharSelect.Create();
        mpCharSelect.gameObject.SetActive(false);
    }
    public void OpenEvent()
    {
        mpCharSelect.gameObject.SetActive(true);
        mpCharSelect.transform.DOScaleY(1, 0.2f);
        mpCharSelect.TabOpen();
    }
    public void InstScore(int tScore)
    {
        CPFScore tpObj = Instantiate(CPfMgr.GetInst().mpPFScore);
        // The label is parented to this panel, then given fixed offsets and a unit scale.
        tpObj.transform.SetParent(transform);
        Vector2 min = new Vector2(-0.1f, 0.3f);
        Vector2 max = new Vector2(-0.1f, -0.7f);
        tpObj.GetComponent<RectTransform>().offsetMin = min;
        tpObj.GetComponent<RectTransform>().offsetMax = max;
        tpObj.transform.localScale = new Vector3(1f, 1f, 1f);
        tpObj.transform.localRotation = Quaternion.identity;
        // After the offsets are applied, only z is reset. x and y are kept.
        tpObj.transform.localPosition = new Vector3(tpObj.transform.localPosition.x, tpObj.transform.localPosition.y, 0);
        tpObj.SetScore(tScore);
    }
    public void OnClickbtn_CharactesClose()
    {
        CEffectMgr.GetInst().Play((int)CEffectMgr.enSound_Effect.SE_UI);
        // The close only does something while the panel is visible, so a second click has no
        // effect.
        if (mpCharSelect.gameObject.activeInHierarchy)
        {
            mpMainUI.mpBottom.Btn_Open(5);
            mpMainUI.mpInGame.mIsGamePause = false;
            // Setting the Y scale to 0.5 before hiding makes the next OpenEvent tween grow the
            // panel from half height up to 1.
            mpCharSelect.transform.localScale = new Vector3(1, 0.5f, 1);
            mpCharSelect.gameObject.SetActive(false);
            mpClose.gameObject.SetActive(false);
            mpMainUI.mpBottom.mpGemBox.interactable = true;
            mpMainUI.mpBottom.mpGoldBox.interactable = true;
            mpMainUI.mpBottom.Box_Init();
        }
    }
}
