/*
 * CloseTrigger fires the Animator's "Close" trigger, and Close destroys the title object.
 */
using UnityEngine;

public class CPFGameTitle : MonoBehaviour
{
    public Animator mpAnimator;
    public void CloseTrigger()
    {
        mpAnimator.SetTrigger("Close");
    }
    public void Close()
    {
        Destroy(gameObject);
    }
}
