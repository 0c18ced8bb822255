/*
 * MonoBehaviour base whose OnUpdate(dt) does nothing unless a subclass overrides it.
 */
using UnityEngine;

public class UpdateableMonoBehaviour : MonoBehaviour, IUpdateable
{
    public virtual void OnUpdate(float dt)
    {

    }
}
