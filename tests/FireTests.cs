/*
 * Checks FireScript firing, reloading and its setup warning, and the ammo bar, using guns from
 * Scene.Gun that fire every 0.5 s and reload a round each second.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class FireTests : SceneTests {
    /// <summary>
    /// Holding this button makes the player's gun fire, as the first test shows.
    /// </summary>
    const string Fire = "Player_1_Keyboard_Ability_1";

    [Fact]
    public void HoldingFireShootsAVolleyPerRoundUntilTheClipEmptiesThenReloads() {
        GameObject player = Scene.Make("Player");
        player.Add<PlayerControl>();
        // Angles −10, 0 and 10 about the upward 90° give shots at 80°, 90° and 100°.
        FireScript fs = player.Gun(2, -10, 0, 10);
        player.SetActive(true);
        Input.SetButton(Fire, true);
        Scene.Run(0.25f);
        Assert.Equal(new[] { 80f, 90f, 100f }, Object.FindObjectsOfType<Projectile>().Select(p => p.transform.eulerAngles.z));
        Assert.Equal(0, fs.GetCurrentClipSize());
        // Held on an empty clip, it fires again as soon as a round is reloaded.
        Scene.Run(0.8f);
        Assert.Equal(6, Object.FindObjectsOfType<Projectile>().Length);
        Input.SetButton(Fire, false);
        Scene.Run(2);
        Assert.Equal(2, fs.GetCurrentClipSize());
    }

    [Fact]
    public void AFullClipRestoresASpentRoundAtOnce() {
        GameObject go = Scene.Make();
        FireScript fs = go.Gun(2, 0);
        go.SetActive(true);
        Scene.Run(2.2f);
        // After 2.2 s the clip of 2 is full; one shot still leaves it at 2, the spent round being
        // restored at once.
        fs.firing = true;
        Engine.Step(1 / 60f);
        Assert.Single(Object.FindObjectsOfType<Projectile>());
        Assert.Equal(2, fs.GetCurrentClipSize());
    }

    [Fact]
    public void ArraysThatDoNotMatchProjectileCountAreWarnedOf() {
        TextWriter stderr = System.Console.Error;
        var warnings = new StringWriter();
        System.Console.SetError(warnings);
        Scene.Make().Gun(1, 0).gameObject.SetActive(true);
        GameObject go = Scene.Make();
        // Only one warning line is expected: the first gun matches its count, while this one has
        // one angle for two projectiles.
        go.Add<FireScript>("projectileCount", 2, "angles", new float[1], "speeds", new float[2], "damage", new float[2], "offsets", new Vector2[2]);
        go.SetActive(true);
        System.Console.SetError(stderr);
        Assert.Equal("Invalid params for firing" + System.Environment.NewLine, warnings.ToString());
    }

    [Fact]
    public void AmmoBarLightsOneSlotPerRound() {
        GameObject go = Scene.Make();
        FireScript fs = go.Gun(3, 0);
        SpriteRenderer[] slots = Scene.Slots(3);
        go.Add<AmmoBarUI>("ammo", fs, "fullAmmo", slots);
        go.SetActive(true);
        Scene.Run(1.5f);
        Assert.Equal(new[] { true, true, false }, Scene.Lit(slots));
    }
}
