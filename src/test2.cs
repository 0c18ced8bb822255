/*
 * Stores the in-game object's rotation in mRot whenever a layer 9 collider enters the trigger.
 */
using UnityEngine;

public class test2 : MonoBehaviour
{
    public CInGame mpInGame;

    public Quaternion mRot;

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == 9)
        {
            mRot = mpInGame.transform.rotation;
        }
    }
}
