/*
 * Base for popups: Open and Close toggle the object's active state.
 */
using UnityEngine;

public class CMold : MonoBehaviour
{
    public virtual void Open()
    {
        gameObject.SetActive(true);
    }
    public virtual void Close()
    {
        gameObject.SetActive(false);
    }
}
