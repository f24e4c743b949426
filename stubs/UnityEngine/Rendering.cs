// Part of the Unity engine stand-in: cameras, renderers, textures and particles; nothing is drawn.
using System.Linq;

namespace UnityEngine;

public sealed class Camera : Behaviour
{
    public static Camera main =>
        EngineLoop.smComponents.OfType<Camera>().FirstOrDefault(camera => !camera.mIsDestroyed && camera.mEnabled && camera.mGameObject.IsLive && camera.mGameObject.tag == "MainCamera");

    public float orthographicSize { get; set; }

    public RenderTexture targetTexture { get; set; }

    public Color backgroundColor { get; set; }

    /// <summary>
    /// Draws nothing; Unity renders the camera's view into its target.
    /// </summary>
    public void Render()
    {
    }
}

public class Renderer : Component
{
    private Material mMaterial;
    private bool mHasOwnMaterial;

    public bool enabled { get; set; } = true;

    // The first read makes a copy of the shared material, as in Unity.
    public Material material
    {
        get
        {
            if (!mHasOwnMaterial)
            {
                mMaterial = mMaterial is null ? new Material() : new Material { name = mMaterial.name, mainTexture = mMaterial.mainTexture };
                mHasOwnMaterial = true;
            }

            return mMaterial;
        }

        set
        {
            mMaterial = value;
            mHasOwnMaterial = true;
        }
    }

    internal override void OnCloned() => mHasOwnMaterial = false;
}

public sealed class MeshRenderer : Renderer
{
}

public sealed class SpriteRenderer : Renderer
{
    public Color color { get; set; } = Color.white;
}

public class Material : Object
{
    public Texture mainTexture { get; set; }
}

public sealed class Sprite : Object
{
}

public enum FilterMode
{
    Point,
}

public enum RenderTextureFormat
{
    ARGB32,
}

public class Texture : Object
{
    public FilterMode filterMode { get; set; }
}

public class RenderTexture : Texture
{
    /// <summary>
    /// Size and format are dropped; Unity keeps them as the texture's width, height and format.
    /// </summary>
    public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
    {
    }
}

public sealed class ParticleSystem : Component
{
    public bool isPlaying { get; private set; }

    public void Play() => SetPlaying(true);

    public void Stop() => SetPlaying(false);

    private void SetPlaying(bool value)
    {
        foreach (ParticleSystem system in GetComponentsInChildren<ParticleSystem>(true))
        {
            system.isPlaying = value;
        }
    }

    internal override void OnLeftActiveScene() => isPlaying = false;
}
