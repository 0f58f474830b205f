// A stand-in for Unity's engine, written for this project from what its scripts call. It is not Unity.
using System;

namespace UnityEngine;

public struct Vector2 {
    public float x, y;

    public Vector2(float x, float y) => (this.x, this.y) = (x, y);

    public static Vector2 zero => default;
    public float sqrMagnitude => x * x + y * y;
    public float magnitude => MathF.Sqrt(sqrMagnitude);
    public Vector2 normalized => magnitude > 1e-5f ? this / magnitude : zero;
    public void Normalize() => this = normalized;

    public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
    public static Vector2 operator *(Vector2 a, float f) => new Vector2(a.x * f, a.y * f);
    public static Vector2 operator *(float f, Vector2 a) => a * f;
    public static Vector2 operator /(Vector2 a, float f) => new Vector2(a.x / f, a.y / f);
    public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
}

public struct Vector3 {
    public float x, y, z;

    public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
}

/// <summary>
/// Holds no rotation at all, unlike Unity's four-component Quaternion, so identity here is only an
/// empty value.
/// </summary>
public struct Quaternion {
    public static Quaternion identity => default;
}

public static class Mathf {
    public const float PI = MathF.PI;
    public const float Deg2Rad = PI / 180f;
    public const float Rad2Deg = 180f / PI;
    public static float Sin(float f) => MathF.Sin(f);
    public static float Cos(float f) => MathF.Cos(f);
    public static float Atan(float f) => MathF.Atan(f);
    public static float Atan2(float y, float x) => MathF.Atan2(y, x);
    public static float Pow(float f, float p) => MathF.Pow(f, p);
}
