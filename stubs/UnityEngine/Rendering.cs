// A stand-in for Unity's engine, written for this project from what its scripts call. It is not Unity.
// Cameras and textures. It draws no sprites and runs no shader: textures hold plain pixels, and a
// material pass copies them as a plain Blit does.
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace UnityEngine;

// Orthographic, centred on its transform.
public class Camera : Behaviour {
    public float orthographicSize = 5;
    public int pixelWidth = 160, pixelHeight = 90;
    public RenderTexture targetTexture;

    public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.gameObject.tag == "MainCamera");

    public Vector3 WorldToViewportPoint(Vector3 point) {
        Vector3 d = point - transform.position;
        float height = 2 * orthographicSize;
        return new Vector3(d.x / (height * pixelWidth / pixelHeight) + 0.5f, d.y / height + 0.5f, d.z);
    }

    public Vector3 WorldToScreenPoint(Vector3 point) {
        Vector3 v = WorldToViewportPoint(point);
        return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
    }
}

public class Texture : Object {
    public readonly int width, height;
    internal readonly Color[] pixels;

    internal Texture(int width, int height) {
        this.width = width;
        this.height = height;
        pixels = new Color[width * height];
    }
}

public class RenderTexture : Texture {
    public static RenderTexture active;
    RenderTexture(int width, int height) : base(width, height) { }
    public static RenderTexture GetTemporary(int width, int height) => new RenderTexture(width, height);
    public static void ReleaseTemporary(RenderTexture texture) { }
}

public static class Graphics {
    public static void Blit(RenderTexture source, RenderTexture dest) {
        Array.Copy(source.pixels, dest.pixels, Math.Min(source.pixels.Length, dest.pixels.Length));
        RenderTexture.active = dest;
    }

    public static void Blit(RenderTexture source, RenderTexture dest, Material material) => Blit(source, dest);
}

public class Texture2D : Texture {
    public Texture2D(int width, int height) : base(width, height) { }

    // Copies from RenderTexture.active.
    public void ReadPixels(Rect source, int destX, int destY) {
        RenderTexture from = RenderTexture.active;
        for (int y = 0; y < (int)source.height; y++) {
            for (int x = 0; x < (int)source.width; x++) {
                pixels[(destY + y) * width + destX + x] = from.pixels[((int)source.y + y) * from.width + (int)source.x + x];
            }
        }
    }

    public void Apply() { }

    // Coordinates outside the texture wrap around.
    public Color GetPixel(int x, int y) => pixels[(y % height + height) % height * width + (x % width + width) % width];
}

// Find looks for the .shader file beside the program that declares the name.
public class Shader : Object {
    public static Shader Find(string name) {
        bool declared = Directory.GetFiles(AppContext.BaseDirectory, "*.shader", SearchOption.AllDirectories)
            .Any(file => Regex.Match(File.ReadAllText(file), "Shader\\s+\"([^\"]*)\"").Groups[1].Value == name);
        return declared ? new Shader { name = name } : null;
    }
}

public class Material : Object {
    public Material(Shader shader) {
        if (shader == null) {
            throw new ArgumentNullException(nameof(shader));
        }
    }

    public void SetFloat(string name, float value) { }
}

public class SpriteRenderer : Component {
    public bool enabled = true;
}

public struct Color {
    public float r;
}

public struct Rect {
    public float x, y, width, height;

    public Rect(float x, float y, float width, float height) => (this.x, this.y, this.width, this.height) = (x, y, width, height);
}
