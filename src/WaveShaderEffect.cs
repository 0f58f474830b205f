/*
 * Post-processes the camera image with the combined time-dilation waves and keeps a CPU copy of
 * them for gameplay queries. OnRenderImage draws every enabled WaveEmitter on objects tagged
 * TimeDilation into one field, ping-ponging between two temporary textures. It reads that field
 * back into waveEffect, then draws the colored result to the screen. TimeDilation queries it
 * through the static instance with GetDilation, which samples the copy from the last rendered
 * frame.
 */
using UnityEngine;

[ExecuteInEditMode]
public class WaveShaderEffect : MonoBehaviour {

    private Material effectMaterial;
    private Material colorMaterial;
    private Texture2D waveEffect;
    private Camera cam;

    /// <summary>
    /// Awake sets this, and a later Awake replaces it and destroys the earlier component.
    /// </summary>
    private static WaveShaderEffect instance;

    public static WaveShaderEffect GetInstance() {
        return instance;
    }

    // Use this for initialization
    private void Awake() {
        effectMaterial = new Material(Shader.Find("Hidden/WaveShader"));
        colorMaterial = new Material(Shader.Find("Hidden/WaveToColor"));
        if (instance != null) {
            Destroy(instance);
        }
        instance = this;
        cam = GetComponent<Camera>();
        // The texture matches the camera's pixel size, so screen coordinates from GetDilation
        // index it directly.
        waveEffect = new Texture2D(cam.pixelWidth, cam.pixelHeight);
    }
	


    // Postprocess the image
    void OnRenderImage(RenderTexture source, RenderTexture destination) {
        GameObject[] effectingObjects = GameObject.FindGameObjectsWithTag("TimeDilation");
        if (effectingObjects.Length == 0) {
            // With no tagged objects the image passes straight through, and waveEffect keeps its
            // previous contents.
            Graphics.Blit(source, destination);
            return;
        }

        RenderTexture buffer = RenderTexture.GetTemporary(cam.pixelWidth, cam.pixelHeight);
        RenderTexture previous = RenderTexture.GetTemporary(cam.pixelWidth, cam.pixelHeight);
        bool clear = true;

        foreach (GameObject go in effectingObjects) {
            WaveEmitter we = go.GetComponent<WaveEmitter>();
            if (we == null || !we.enabled || !we.gameObject.activeInHierarchy) {
                continue;
            }
            effectMaterial.SetFloat("_Period", we.period);
            effectMaterial.SetFloat("_Amplitude", we.amplitude);
            effectMaterial.SetFloat("_Phase", we.phase);
            effectMaterial.SetFloat("_Wavelength", we.wavelength);
            effectMaterial.SetFloat("_Range", we.range);
            effectMaterial.SetFloat("_Deadzone", we.GetDeadzone());
            // Viewport coordinates run from 0 to 1 across the screen.
            Vector2 pos = Camera.main.WorldToViewportPoint(we.transform.position);
            effectMaterial.SetFloat("_X", pos.x);
            effectMaterial.SetFloat("_Y", pos.y);
            // The first drawn emitter clears the buffer, and later ones build on it, read from the
            // other buffer so that no texture is sampled while it is drawn to.
            effectMaterial.SetFloat("_Clear", clear ? 1 : 0);
            (previous, buffer) = (buffer, previous);
            Graphics.Blit(previous, buffer, effectMaterial);
            clear = false;
        }

        cam.targetTexture = RenderTexture.GetTemporary(cam.pixelWidth, cam.pixelHeight);
        // This blit puts the raw field into destination so ReadPixels can copy it before the color
        // pass draws over it.
        Graphics.Blit(buffer, destination);
        
        waveEffect.ReadPixels(new Rect(0, 0, cam.targetTexture.width, cam.targetTexture.height), 0, 0);
        waveEffect.Apply();
        RenderTexture.ReleaseTemporary(cam.targetTexture);

        cam.targetTexture = null;
        // The color pass overwrites the raw field in destination, so only the colored image is
        // shown.
        Graphics.Blit(buffer, destination, colorMaterial);
        RenderTexture.ReleaseTemporary(buffer);
        RenderTexture.ReleaseTemporary(previous);
    }

    // The materials made in Awake go with the component.
    private void OnDestroy() {
        DestroyImmediate(effectMaterial);
        DestroyImmediate(colorMaterial);
    }

    public float GetDilation(Vector2 worldCoordinate) {
        Vector2 pos = cam.WorldToScreenPoint(worldCoordinate);
        // Only the red channel is used, and it comes from the last rendered frame, so the value
        // trails movement by a frame.
        return (waveEffect.GetPixel((int)pos.x, (int)pos.y).r);
    }
}
