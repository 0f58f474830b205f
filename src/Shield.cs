using UnityEngine;

public class Shield : MonoBehaviour {

    [SerializeField]
    private float rechargeTime = 2.0f;
    [SerializeField]
    private float immuneTime = 0.15f;
    [SerializeField]
    private SpriteRenderer shieldGraphic;
    /// <summary>
    /// Starts off with timeToOn at zero, so the shield comes on at the first Update.
    /// </summary>
    private bool on;
    private float timeToOn;
    private float timeStillOn;
    
	// Update is called once per frame
	void Update () {
	    // For immuneTime after the first hit the shield stays on, so repeated hits in that window are
	    // also absorbed.
	    if (timeStillOn > 0.0f) {
            timeStillOn -= Time.deltaTime;
            if (timeStillOn <= 0.0f) {
                timeStillOn = 0.0f;
                on = false;
            }
        }
        // The recharge countdown only begins once the immune window has ended.
        if (!on) {
            timeToOn -= Time.deltaTime;
            if (timeToOn <= 0) {
                on = true;
                shieldGraphic.enabled = true;
                timeToOn = 0;
            }
        }
	}

    public bool AbsorbDamage() {
        if (on) {
            timeToOn = rechargeTime;
            // Only the first hit starts the immune window; the hits in it do not extend it.
            if (timeStillOn <= 0.0f) {
                timeStillOn = immuneTime;
            }
            shieldGraphic.enabled = false;
            return true;
        }
        return false;
    }
}
