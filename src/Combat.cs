/*
 * Holds an object's health and takes hits, letting a Shield absorb them first. At zero health it
 * fades the object out through its WaveEmitter, or destroys it if there is none.
 */
using UnityEngine;

public class Combat : MonoBehaviour {

    [SerializeField]
    private float maxHealth;
    private float health;
    private WaveEmitter we;
    private Shield sh;

    private void Awake() {
        we = GetComponent<WaveEmitter>();
        sh = GetComponent<Shield>();
    }

    // Use this for initialization
    void Start () {
        health = maxHealth;
    }

    public void DoDamage(float damage) {
        // An absorbed hit is dropped whole, and none of its damage reaches health.
        if (sh != null && sh.AbsorbDamage()) {
            return;
        }
        health -= damage;
        if (health <= 0) {
            if (we != null) {
                we.StartFade();
            } else {
                Destroy(gameObject);
            }
        }
    }
}
