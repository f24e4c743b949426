/*
 * Init creates a square, point-filtered render texture and shows it on the level shape mesh's
 * material. GetActiveTexture hands that texture out and returns null until Init has run. OnDestroy
 * frees the texture.
 */
using UnityEngine;

public class OffscreenTextureManager : MonoBehaviour
{
    [SerializeField]
    private MeshRenderer mLevelShapeMesh;

    private RenderTexture mActiveTexture;

    /// <summary>
    /// The texture is square, sized by the screen's shorter side.
    /// </summary>
    public void Init()
    {
        int size = Mathf.Min(Screen.width, Screen.height);
        mActiveTexture = new RenderTexture(size, size, 24, RenderTextureFormat.ARGB32);
        mActiveTexture.filterMode = FilterMode.Point;
        mLevelShapeMesh.material.mainTexture = mActiveTexture;
    }

    private void OnDestroy()
    {
        Destroy(mActiveTexture);
    }

    public RenderTexture GetActiveTexture()
    {
        return mActiveTexture;
    }
}
