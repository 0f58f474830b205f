/*
 * Fires volleys from a clip that refills one round at a time. Both cooldowns run on time scaled by
 * the object's TimeDilation. While firing is set, each elapsed firePeriod spends one round and
 * spawns one projectile per slot, and the angles, speeds, damage and offsets arrays give each slot
 * its values by index. Other scripts set firing and baseAngle and read the clip sizes.
 */
using UnityEngine;

public class FireScript : MonoBehaviour {
    [SerializeField]
    private GameObject projectile;
    [SerializeField]
    private int projectileCount;
    [SerializeField]
    private float[] angles;
    [SerializeField]
    private float[] speeds;
    [SerializeField]
    private float[] damage;
    [SerializeField]
    private Vector2[] offsets;
    [SerializeField]
    private float firePeriod;
    [SerializeField]
    private float reloadPeriod;
    [SerializeField]
    private float clipSize;
    /// <summary>
    /// The clip starts at 0, so a new object must reload before its first shot.
    /// </summary>
    private float clip;
    private float fireCooldown;
    private float reloadCooldown;
    private TimeDilation td;

    [HideInInspector]
    public bool firing;
    public float baseAngle = 90.0f;

    
    private void Awake() {
        // The per-slot arrays are read at every index below projectileCount, so each needs at
        // least that many entries; a mismatch is only logged.
        if (projectileCount != angles.Length
            || projectileCount != speeds.Length
            || projectileCount != damage.Length
            || projectileCount != offsets.Length) {

            Debug.LogWarning("Invalid params for firing");
        }
        td = GetComponent<TimeDilation>();
    }

	// Update is called once per frame
	void Update () {
        float td_amount = 1.0f;
        if (td != null) {
            td_amount = td.GetDilation();
        }

        fireCooldown -= Time.deltaTime * td_amount;
        reloadCooldown -= Time.deltaTime * td_amount;
        // A long frame can fire several volleys, one per firePeriod that has passed. With an empty
        // clip the cooldown stays negative, so each reloaded round is fired as soon as it arrives.
        while (fireCooldown <= 0) {
            if (firing) {
                if (clip > 0.0f) {
                    clip--;
                    Fire();
                    fireCooldown += firePeriod;
                } else {
                    break;
                }
            } else {
                // When not firing, the timer is pinned at zero so idle time does not bank shots,
                // and the first volley goes out on the first frame that firing is set.
                fireCooldown = 0f;
                break;
            }
        }

        while (reloadCooldown <= 0) {
            if (clip < clipSize) {
                clip++;
                reloadCooldown += reloadPeriod;
            } else {
                // With the clip full, the timer is pinned at zero, so a round spent while full is
                // put back at once and later ones come every reloadPeriod.
                reloadCooldown = 0f;
                break;
            }
        }



	}

    private void Fire() {
        for (int i = 0; i < projectileCount; i++) {
            // Slot angles are relative to baseAngle, which is 90 by default; with baseAngle 90, a
            // slot angle of -10 fires at 80 degrees.
            FireProjectile(baseAngle + angles[i], speeds[i], damage[i], offsets[i], projectile, transform);
        }
        
    }

    static private void FireProjectile(float angle, float speed, float damage, Vector2 offset, GameObject projectile, Transform from) {
        GameObject go = Instantiate(projectile);
        // The offset is added in world space and does not turn with the shooter.
        go.transform.position = from.position + (Vector3)offset;
        // Projectile reads this z rotation in its Start to set its flight direction.
        go.transform.Rotate(0, 0, angle);
        Projectile proj = go.GetComponent<Projectile>();
        if (proj != null) {
            proj.speed = speed;
            proj.damage = damage;
        }


    }

    public float GetMaxClipSize() {
        return clipSize;
    }

    public float GetCurrentClipSize() {
        return clip;
    }
}
