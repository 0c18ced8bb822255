using UnityEngine;

public class UISound : MonoBehaviour
{
    public void BtnSound_0()
    {
        // SE_UI is the button click, also used by GachaSelectPopup; 7 is the gem box and 6 the
        // gold box.
        CEffectMgr.GetInst().Play((int)CEffectMgr.enSound_Effect.SE_UI);
    }

    public void GemBoxSound()
    {
        CEffectMgr.GetInst().Play(7);
    }

    public void GoldBoxSound()
    {
        CEffectMgr.GetInst().Play(6);
    }
}
