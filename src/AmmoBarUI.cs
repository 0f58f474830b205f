/*
 * Each frame, lights one sprite per loaded round in the linked FireScript's clip.
 */
using UnityEngine;

public class AmmoBarUI : MonoBehaviour {

    [SerializeField]
    private FireScript ammo;
    [SerializeField]
    private SpriteRenderer[] fullAmmo;

    // Update is called once per frame
	void Update () {
        if (ammo == null) {
            return;
        }
        float currentAmmo = ammo.GetCurrentClipSize();
        // Sprite i shows while i is below the clip count, so 3 rounds light sprites 0 to 2.
        for (int i = 0; i < fullAmmo.Length; i ++) {
            fullAmmo[i].enabled = i < currentAmmo;
        }
	}
}
