/*
 * Checks PlayerControl's movement from keyboard and stick axes, its powerup meter and field, and
 * the powerup bar built from it.
 */
using UnityEngine;
using Xunit;

public class PlayerTests : SceneTests {
    static PlayerControl Player(params object[] fields) {
        GameObject go = Scene.Make("Player");
        go.Add<Rigidbody2D>();
        PlayerControl player = go.Add<PlayerControl>(fields);
        go.SetActive(true);
        return player;
    }

    [Fact]
    public void KeyboardMovesThePlayerNoFasterDiagonallyAndTheStickWins() {
        PlayerControl player = Player();
        Rigidbody2D rb = player.GetComponent<Rigidbody2D>();
        Input.SetAxis("Player_1_Keyboard_Horizontal", 1);
        Input.SetAxis("Player_1_Keyboard_Vertical", 1);
        // Both keyboard axes at 1 give (1, 1), normalised to length 1, so diagonal movement is no
        // faster than straight.
        Assert.Equal(1, player.GetKeyboardInput().magnitude, 5);
        Scene.Run(0.5f);
        Assert.True(player.transform.position.x > 0);
        Assert.Equal(rb.velocity.x, rb.velocity.y);
        // With the stick axis set, the keyboard's +1 no longer decides the direction.
        Input.SetAxis("Player_1_Horizontal", -1);
        Scene.Run(0.5f);
        Assert.True(rb.velocity.x < 0);
    }

    [Fact]
    public void MeterRechargesThenHoldingAbilityTwoDrainsItAndRaisesTheField() {
        WaveEmitter field = Scene.Make().Add<WaveEmitter>();
        PlayerControl player = Player("powerupTime", 2f, "powerupRecharge", 0.5f, "fieldPowerup", field);
        // The test expects the meter short of full at 3.9 s and full by 4.1 s; holding Ability 2
        // then sets the field's amplitude to 2, and releasing it lets it fall to 0.
        Scene.Run(3.9f);
        Assert.True(player.GetPowerupPercentage() < 1);
        Scene.Run(0.2f);
        Assert.Equal(1, player.GetPowerupPercentage());
        Input.SetButton("Player_1_Ability_2", true);
        Scene.Run(1.1f);
        Assert.Equal(2, field.amplitude);
        Assert.InRange(player.GetPowerupPercentage(), 0.4f, 0.5f);
        Input.SetButton("Player_1_Ability_2", false);
        Scene.Run(1.1f);
        Assert.Equal(0, field.amplitude);
    }

    [Fact]
    public void PowerupBarLightsThePartlyFilledSlot() {
        PlayerControl player = Player();
        SpriteRenderer[] slots = Scene.Slots(5);
        GameObject bar = Scene.Make();
        bar.Add<PowerupBarUI>("playerPowerup", player, "fullAmmo", slots);
        bar.SetActive(true);
        // After 1.1 s two of five slots are lit, the second one only partly filled.
        Scene.Run(1.1f);
        Assert.Equal(new[] { true, true, false, false, false }, Scene.Lit(slots));
    }
}
