using UnityEngine;

public class FishEyeEffect : MonoBehaviour
{
    public Material mat;  // Material that does the fisheye property

    /// <summary>
    /// Unity calls this only on a Camera object, after it renders, in the built-in pipeline. mat
    /// must be assigned.
    /// </summary>
    void OnRenderImage(RenderTexture src, RenderTexture dest)
    {
        // Apply fisheye as a postprocess
        Graphics.Blit(src, dest, mat);
    }
}
