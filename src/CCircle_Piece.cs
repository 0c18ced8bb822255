/*
 * One piece of a circle; its destroy event vibrates, shows effects, then removes the owning
 * circle.
 */
using UnityEngine;

public class CCircle_Piece : MonoBehaviour
{
    public CCircle mpCircle;
    public MeshRenderer mpMeshRenderer;

    public void Create()
    {
        // Caches the renderer on this piece's own GameObject.
        mpMeshRenderer = gameObject.GetComponent<MeshRenderer>();
    }

    public void Destroy_Event()
    {
        // 진동
        var chk = CPlayerDataMgr.GetInst().mPlayerSaveData.mIsVibration;
        // Vibration runs only when the player's saved setting allows it.
        if (chk)
        {
            Vibration.Vibrate(55);
        }
        
        // 펄 이펙트 생성
        var fx = Instantiate(CPfMgr.GetInst().mpTouch_Fx[(int)CTable_LoadMgr.GetInst().mpHeroDic
            [CPlayerDataMgr.GetInst().mPlayerSaveData.mSelectCharNum]["EffectID"]], mpCircle.mpInGame.mpCircleListObj.transform);
        // 터지는 이펙트
        mpCircle.mpInGame.Fx_Active(mpCircle.mpInGame.mpBlock_explosionPullList, mpCircle.mpInGame.transform, mpCircle.transform.position);
        // Uses this piece's local x and z with the circle's world y lowered by 0.5.
        fx.transform.position = transform.localPosition + new Vector3(0, mpCircle.transform.position.y + -0.5f, 0);
        // Removes the owning circle by its index in the game after both effects are spawned.
        mpCircle.mpInGame.Destroy_Circle(mpCircle.mIndex);
    }
}
