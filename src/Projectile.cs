/*
 * Moves a fired shot along the facing it had when it started, with force scaled by TimeDilation.
 * It deals its damage to the first Combat it touches and removes itself on hitting anything, or on
 * leaving the camera-tagged trigger.
 */
using UnityEngine;

public class Projectile : MonoBehaviour {

    [HideInInspector]
    public float speed;
    [HideInInspector]
    public float damage;

    private Rigidbody2D rb;
    private TimeDilation td;
    private Vector2 direction;

    public void Awake() {
        rb = GetComponent<Rigidbody2D>();
        td = GetComponent<TimeDilation>();  
    }

    /// <summary>
    /// This runs after FireScript has set the rotation, so that angle becomes the direction: 90
    /// degrees gives (0, 1).
    /// </summary>
    public void Start() {
        float angle = transform.eulerAngles.z * Mathf.Deg2Rad;
        direction = new Vector2(Mathf.Cos(angle), Mathf.Sin(angle));
    }

	// Update is called once per frame
    public void Update () {
        if (rb != null) {
            Vector2 dir = direction;
            if (td != null) {
                dir *= td.GetDilation();
            }
            rb.AddForce(1000.0f * speed * dir * Time.deltaTime);
        }
	}

    public void OnTriggerEnter2D(Collider2D collider) {
        // The camera-tagged trigger is skipped here, and leaving it is handled in OnTriggerExit2D.
        if (collider.gameObject.tag == "MainCamera") {
            return;
        }
        Combat combat = collider.gameObject.GetComponent<Combat>();
        if (combat != null) {
            combat.DoDamage(damage);
        }
        // Any other trigger contact ends the shot, whether or not it dealt damage.
        Destroy(gameObject);
    }
    public void OnTriggerExit2D(Collider2D collider) {
        if (collider.gameObject.tag == "MainCamera") {
            Destroy(gameObject);
        }
    }

}
