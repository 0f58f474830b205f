/*
 * Drives an enemy along the waypoint path that SpawnScript hands it, pushing its Rigidbody2D
 * toward each point in turn and destroying it after the last one. Movement is scaled by its
 * TimeDilation. When aiming is on, it turns its FireScript's base angle and its own sprite toward
 * the object tagged Player.
 */
using UnityEngine;

public class EnemyController : MonoBehaviour {

    [SerializeField]
    private float speed = 2.0f;
    [SerializeField]
    private bool aimAtPlayer;
    private static float forceMult = 1000.0f;
    private Rigidbody2D rb;
    private TimeDilation td;
    private FireScript fs;
    private float spawnTime;
    [HideInInspector]
    public Transform[] movePath;
    private int movePathIndex;

	// Use this for initialization
	void Awake () {
        rb = GetComponent<Rigidbody2D>();
        td = GetComponent<TimeDilation>();
        fs = GetComponent<FireScript>();
        if (fs != null) {
            // Enemies fire from the start, and the clip and cooldowns in FireScript still limit
            // the rate.
            fs.firing = true;
        }
        spawnTime = Time.time;
	}
	
	// Update is called once per frame
	void Update () {
        float td_amount = 1.0f;
        if (td != null) {
            td_amount = td.GetDilation();
        }

        if (fs != null) {
            GameObject player = GameObject.FindGameObjectWithTag("Player");
            if (aimAtPlayer && player != null) {
                Vector2 heading = player.transform.position - transform.position;
                // This is the heading angle in degrees: a player straight above gives 90, and the
                // sprite is turned a further 90, to 180.
                fs.baseAngle = Mathf.Rad2Deg * Mathf.Atan2(heading.y, heading.x);
                transform.eulerAngles = new Vector3(0, 0, Mathf.Rad2Deg * Mathf.Atan2(heading.y, heading.x) + 90.0f);
            }
        }
        

        
        if (rb != null && movePath != null && movePathIndex < movePath.Length) {
            Vector2 toMove = movePath[movePathIndex].position - transform.position;
            // Waypoints closer than 0.1 units count as reached, and this loop can skip several of
            // them in one frame.
            while( toMove.magnitude < 0.1f) {
                movePathIndex++;
                if (movePathIndex >= movePath.Length) {
                    Destroy(gameObject);
                    return;
                }
                toMove = movePath[movePathIndex].position - transform.position;

            }
            // The push grows with dilation, so a dilation of 0.5 halves the force applied this
            // frame.
            rb.AddForce(forceMult * speed * toMove.normalized * Time.deltaTime * td_amount);
        }
	}
}
