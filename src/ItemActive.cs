/*
 * Holds two flags for whether the booster and the shield are active.
 */
using UnityEngine;

public class ItemActive
{
    public bool mBooster;   
    public bool mShield;   
}
