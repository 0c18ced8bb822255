/*
 * Holds data for one shop character entry, such as its hero ID.
 */
using UnityEngine;
using UnityEngine.UI;

public class CCharacter_info : MonoBehaviour
{
	public int mID;
	public Material mpMaterial;
	public Vector3 mLocalScale;
	public Vector3 mLocalPosition;
	public Quaternion mLocalRotation;
	public GameObject mpBody;
}
