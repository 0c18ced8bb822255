/*
 * Effect that, when closed, moves itself back under mpParent after the base close.
 */
using UnityEngine;

public class CFX : CActive
{
    public Transform mpParent;
    public override void Close()
    {
        base.Close();
        transform.SetParent(mpParent);
    }
}
