/*
 * Runs every rendered frame of the camera through the set material, and can turn on the camera's
 * depth texture so that the shader can sample depth.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
/// <summary>
/// ポストエフェクトを適用するComponent
/// </summary>
public class PostEffectShader : MonoBehaviour
{
    [SerializeField] private bool enableDepthTexture = false;
    [SerializeField] private Material material = null;

    public Material Material { get { return material; } }

    private void Awake()
    {
        // The flag is read only here, so changing it after Awake has no effect.
        if (enableDepthTexture)
            GetComponent<Camera>().depthTextureMode |= DepthTextureMode.Depth;
    }

    [ExecuteInEditMode]
    private void OnRenderImage(RenderTexture source, RenderTexture dest)
    {
        Graphics.Blit(source, dest, material);
    }
}
