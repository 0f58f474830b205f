/*
 * Holds one wave's parameters, which WaveShaderEffect reads into its shader every frame, and plays
 * a death fade. StartFade hides the sprite and turns off collision, movement and firing.
 * GetDeadzone then moves from deadzone to range over fadeTime, and Update destroys the object once
 * the fade ends.
 */
using UnityEngine;

public class WaveEmitter : MonoBehaviour {

    public float period;
    public float amplitude;
    public float phase;
    public float wavelength;
    public float range;
    [SerializeField]
    private float deadzone;
    public float fadeTime;
    /// <summary>
    /// A negative value means alive; StartFade sets it to the time the fade began.
    /// </summary>
    private float deadStartTime = -1.0f;

    public float GetDeadzone() {
        if (deadStartTime < 0) {
            return deadzone;
        } else {
            float t = Time.time - deadStartTime;
            if (t > fadeTime) {
                return range;
            } else {
                float tNormalized = t / fadeTime;
                // With deadzone 1, range 5 and fadeTime 2, half a second in gives 0.25 times 5
                // plus 0.75 times 1, which is 2.
                return tNormalized * range + (1.0f - tNormalized)  * deadzone;
            }

        }
    }

    private void Update() {
        if (deadStartTime > 0) {
            float t = Time.time - deadStartTime;
            if (t > fadeTime) {
                Destroy(gameObject);
            }
        }
    }

    public void StartFade() {
        // Later calls do nothing, so repeated kills don't restart the fade.
        if (deadStartTime < 0) {
            deadStartTime = Time.time;
            SpriteRenderer sr = GetComponent<SpriteRenderer>();
            if (sr != null) {
                sr.enabled = false;
            }
            CircleCollider2D col = GetComponent<CircleCollider2D>();
            if (col != null) {
                col.enabled = false;
            }
            EnemyController ec = GetComponent<EnemyController>();
            if (ec != null) {
                ec.enabled = false;
            }
            FireScript fs = GetComponent<FireScript>();
            if (fs != null) {
                fs.enabled = false;
            }
        }
    }
}
