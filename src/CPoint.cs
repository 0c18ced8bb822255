/*
 * Checks whether an obstacle lies just above this point and, if one does, records the point's
 * index in its circle's exception list.
 */
using UnityEngine;

public class CPoint : MonoBehaviour
{
    private const int ObstacleLayer = 10;

    public int mIndex;
    public CCircle mpCircle;

    public void RayCastFire()
    {
        Vector3 rayPos = new Vector3(0f, 0f, 0f);
        // Casts two upward rays offset along z by 0.3 times localScale.x either way, then two
        // along x; a scale of 2 puts them 0.6 units to each side. Each ray reaches 0.8 units, and
        // the first hit on layer 10 adds mIndex once and returns, skipping the later rays.
        for (int j = -1; j < 2; j = j + 2)
        {
            rayPos = new Vector3(transform.position.x, transform.position.y, transform.position.z + (transform.localScale.x * 0.3f) * j);

            RaycastHit[] hits = Physics.RaycastAll(rayPos, Vector3.up * 0.8f, 0.8f);
            for (int i = 0; i < hits.Length; i++)
            {
                if (hits[i].transform.gameObject.layer == ObstacleLayer)
                {
                    mpCircle.mExceptionIndex.Add(mIndex);
                    return;
                }
            }
        }

        for (int j = -1; j < 2; j = j + 2)
        {
            rayPos = new Vector3(transform.position.x + (transform.localScale.x * 0.3f) * j, transform.position.y, transform.position.z);

            RaycastHit[] hits = Physics.RaycastAll(rayPos, Vector3.up * 0.8f, 0.8f);
            for (int i = 0; i < hits.Length; i++)
            {
                if (hits[i].transform.gameObject.layer == ObstacleLayer)
                {
                    mpCircle.mExceptionIndex.Add(mIndex);
                    return;
                }
            }
        }
    }
}
