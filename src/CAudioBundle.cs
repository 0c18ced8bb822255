using UnityEngine;

/// <summary>
/// Effect sounds: 0 break, 1 fever, 2 button click, 3 death, 4 shield break, 5 stage clear,
/// 6 gold box, 7 gem box.
/// </summary>
public class CAudioBundle : MonoBehaviour
{
    public AudioSource[] mArray;
}
