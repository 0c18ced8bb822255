using UnityEngine;

/// <summary>
/// Destroys its own GameObject mTime seconds after Start.
/// </summary>
public class CDestroy : MonoBehaviour
{
    public float mTime;
    // Start is called before the first frame update
    void Start()
    {
        Invoke("Destroy", mTime);
    }

    void Destroy()
    {
        Destroy(this.gameObject);
    }
}
