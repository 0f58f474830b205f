/*
 * Shows the player's powerup meter as a bar of sprites, lit from the first one in proportion to
 * the meter's fraction.
 */
using UnityEngine;

public class PowerupBarUI : MonoBehaviour {

    [SerializeField]
    private PlayerControl playerPowerup;
    [SerializeField]
    private SpriteRenderer[] fullAmmo;

    // Update is called once per frame
    void Update () {
        if (playerPowerup == null) {
            return;
        }
        float val = playerPowerup.GetPowerupPercentage();
        for (int i = 0; i < fullAmmo.Length; i++) {
            // With 8 sprites and a meter at 0.3, the product is 2.4, which lights sprites 0 to 2.
            fullAmmo[i].enabled = i < val * fullAmmo.Length;
        }
    }
}
