using UnityEngine;

public class CActive : MonoBehaviour
{
    /// <summary>
    /// Subclasses may override; the base only hides the object.
    /// </summary>
    public virtual void Close()
    {
        gameObject.SetActive(false);
    }
}
