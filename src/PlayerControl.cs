/*
 * Reads one player's controller or keyboard input, picked by playerNum inside the axis and button
 * names, and pushes the player's Rigidbody2D. It passes the fire buttons to the FireScript and
 * sets the global time scale from the player's TimeDilation. It also runs a powerup meter: holding
 * the secondary button drains it to grow the fieldPowerup wave's amplitude, and releasing it lets
 * the meter refill while the wave shrinks. PowerupBarUI reads the meter through
 * GetPowerupPercentage.
 */
using UnityEngine;

public class PlayerControl : MonoBehaviour {

    [SerializeField]
    private GameObject projectile;
    [SerializeField]
    private float speed = 1.0f;
    [SerializeField]
    private int playerNum = 1;
    [SerializeField]
    private bool adjustTimeScale = true;
    [SerializeField]
    private WaveEmitter fieldPowerup;

    [SerializeField]
    private float powerupTime = 2.0f;
    [SerializeField]
    private float powerupRecharge = 0.5f;


    /// <summary>
    /// This is the wave amplitude, from 0 to 2, changed at 2 units per second, so it takes one
    /// second to go from none to full.
    /// </summary>
    private float fieldAmplitude;
    /// <summary>
    /// Seconds of powerup left, from 0 to powerupTime; the meter starts empty.
    /// </summary>
    private float powerup;

    private static float forceMult = 1000.0f;
    private Rigidbody2D rb;
    private TimeDilation td;
    private FireScript fs;

    private void Awake() {
        rb = GetComponent<Rigidbody2D>();
        td = GetComponent<TimeDilation>();
        fs = GetComponent<FireScript>();
    }


    // Update is called once per frame
	void Update () {
        Vector2 moveInput = GetMoveInput();
        
        // Controller input wins, and the keyboard is read only when the stick is at rest.
        if (moveInput.sqrMagnitude == 0) {
            moveInput = GetKeyboardInput();
        }


        if (td != null) {
            moveInput *= td.GetDilation();
            if (adjustTimeScale) {
                // Game time runs at the inverse of the player's dilation, so a dilation of 2 sets
                // timeScale to 0.5.
                Time.timeScale = 1 / td.GetDilation();
            }
        }

        if (moveInput.sqrMagnitude > 0) {
            rb.AddForce(forceMult * speed  * moveInput * Time.deltaTime);
        }


        if (fs != null) {
            fs.firing = (GetFireInput() || GetKeyboardFireInput());
        }

        if (GetSecondaryInput()) {
            // The meter drains at one per second held, so with powerupTime 2 a full meter lasts
            // two seconds, and the amplitude falls back once it runs out even while the button is
            // still held.
            powerup -= Time.deltaTime;
            if (powerup < 0) {
                powerup = 0;
            }
            if (powerup > 0.0f) {
                fieldAmplitude += 2.0f * Time.deltaTime;
                if (fieldAmplitude > 2.0f) {
                    fieldAmplitude = 2.0f;
                }
            } else {
                fieldAmplitude -= 2.0f * Time.deltaTime;
                if (fieldAmplitude < 0) {
                    fieldAmplitude = 0;
                }
            }
        } else {
            // With the defaults, the meter refills at 0.5 per second, so an empty meter takes 4
            // seconds to fill.
            powerup += Time.deltaTime * powerupRecharge;
            if (powerup > powerupTime) {
                powerup = powerupTime;
            }
            fieldAmplitude -= 2.0f * Time.deltaTime;
            if (fieldAmplitude < 0) {
                fieldAmplitude = 0;
            }
        }

        if (fieldPowerup != null) {
            fieldPowerup.amplitude = fieldAmplitude;
        }
	}

    public float GetPowerupPercentage() {
        // Returns the fraction of a full meter, from 0 to 1 when powerupTime is positive.
        return powerup / powerupTime;
    }

    public Vector2 GetKeyboardInput() {
        Vector2 input = Vector2.zero;
        input.x = Input.GetAxis("Player_" + playerNum + "_Keyboard_Horizontal");
        input.y = Input.GetAxis("Player_" + playerNum + "_Keyboard_Vertical");
        // Diagonal keys would give a length of about 1.41, and scaling it down keeps diagonal
        // speed equal to straight speed.
        if (input.sqrMagnitude > 1) {
            input = input.normalized;
        }
        return input;
    }

    public Vector2 GetMoveInput() {
        Vector2 input = Vector2.zero;
        input.x = Input.GetAxis("Player_" + playerNum + "_Horizontal");
        input.y = Input.GetAxis("Player_" + playerNum + "_Vertical");
        if (input.sqrMagnitude > 1) {
            input.Normalize();
        }
        return input;
    }

    public bool GetSecondaryInput() {
        return Input.GetButton("Player_" + playerNum + "_Ability_2")
            || Input.GetButton("Player_" + playerNum + "_Keyboard_Ability_2");
    }

    public bool GetFireInput() {
        // Controller and keyboard buttons are checked separately, and Update combines them with an
        // or.
        return Input.GetButton("Player_" + playerNum + "_Ability_1");
    }
    public bool GetKeyboardFireInput() {
        return Input.GetButton("Player_" + playerNum + "_Keyboard_Ability_1");
    }
}
