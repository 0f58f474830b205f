/*
 * Gives an object's time factor from the wave texture, measured against the object tagged Player.
 */
using UnityEngine;

public class TimeDilation : MonoBehaviour {

    public Transform dilationSource;

    private void Awake() {
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        if (player != null) {
            dilationSource = player.transform;
        }
    }

    public float GetDilation() {
        float val = WaveShaderEffect.GetInstance().GetDilation(transform.position);
        if (dilationSource != null) {
            // Only the difference counts, so an object at the same wave value as the player gets
            // exactly 1.
            val -= WaveShaderEffect.GetInstance().GetDilation(dilationSource.position);
        }
        return Convert(val);
    }

    private float Convert(float val) {
        // Maps any value into the range from 0.5 to the 6th power to 1.5 to the 6th power: 0 gives
        // 1, and 1 gives 1.25 to the 6th power, about 3.8.
        return Mathf.Pow((Mathf.Atan(val) / (Mathf.PI) + 1.0f), 6);
        
    }
}
