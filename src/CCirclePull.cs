/*
 * Holds a list of circles and a count; Create makes the list only when none exists.
 */
using System.Collections.Generic;
using UnityEngine;

public class CCirclePull : MonoBehaviour
{
    public int mCurrentCnt;
    public List<CCircle> mpCircleList;

    public void Create()
    {
        if(mpCircleList == null)
        {
            mpCircleList = new List<CCircle>();
        }
    }
}
