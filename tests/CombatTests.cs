/*
 * Checks projectiles, damage, the shield and death with a wave emitter by building objects,
 * running frames and asserting what survives. Destroyed objects compare equal to null, as the
 * Object stub's == makes them.
 */
using UnityEngine;
using Xunit;

public class CombatTests : SceneTests {
    /// <summary>
    /// A trigger projectile at height y, turned angle degrees about z, with speed 1 and damage 2.
    /// </summary>
    static Projectile Shot(float angle, float y) {
        GameObject go = Scene.Make(y: y);
        go.transform.Rotate(0, 0, angle);
        go.Add<Rigidbody2D>();
        go.Add<CircleCollider2D>("isTrigger", true, "radius", 0.1f);
        Projectile shot = go.Add<Projectile>();
        shot.speed = 1;
        shot.damage = 2;
        go.SetActive(true);
        return shot;
    }

    [Fact]
    public void ProjectilesFlyAlongTheirRotationHitWhatTheyMeetAndDieLeavingTheCamera() {
        // The camera's trigger circle, radius 5 about the origin, stands for the screen bounds.
        GameObject cam = Scene.Make("MainCamera");
        cam.Add<CircleCollider2D>("isTrigger", true, "radius", 5f);
        cam.SetActive(true);
        GameObject target = Scene.Make(y: 1);
        target.Add<CircleCollider2D>();
        target.Add<Combat>("maxHealth", 2f);
        target.SetActive(true);
        // The upward shot starts 1 below the 2-health target and its 2 damage destroys it; the
        // rightward shot at y −1 passes beneath.
        Projectile up = Shot(90, 0), right = Shot(0, -1);
        Scene.Run(0.1f);
        // Entering the camera's trigger is ignored.
        Assert.True(up != null && right != null);
        Scene.Run(0.4f);
        Assert.True(up == null && target == null);
        // Flying along a rotation of 0 leaves its y exactly unchanged.
        Assert.Equal(-1, right.transform.position.y);
        Scene.Run(0.5f);
        Assert.True(right == null);
    }

    [Fact]
    public void ShieldAbsorbsAHitAndItsImmuneWindowRechargesAndDeathDestroys() {
        GameObject go = Scene.Make();
        Combat combat = go.Add<Combat>("maxHealth", 2f);
        SpriteRenderer graphic = go.Add<SpriteRenderer>();
        go.Add<Shield>("rechargeTime", 1f, "immuneTime", 0.2f, "shieldGraphic", graphic);
        go.SetActive(true);
        // One frame first; then two hits in the same instant, which the test expects the shield
        // and its immune window to absorb while the graphic goes off.
        Engine.Step(1 / 60f);
        combat.DoDamage(5);
        combat.DoDamage(5);
        Assert.False(graphic.enabled);
        Scene.Run(0.3f);
        combat.DoDamage(1);
        Scene.Run(1.1f);
        Assert.True(graphic.enabled);
        combat.DoDamage(5);
        Scene.Run(0.3f);
        Assert.True(go != null);
        combat.DoDamage(1);
        // Destroy only queues the object; it turns null at the end of the next frame.
        Engine.Step(1 / 60f);
        Assert.True(go == null);
    }

    [Fact]
    public void DeathWithAWaveEmitterFadesTheObjectThenDestroysIt() {
        GameObject go = Scene.Make();
        Combat combat = go.Add<Combat>("maxHealth", 1f);
        WaveEmitter wave = go.Add<WaveEmitter>("deadzone", 1f, "range", 5f, "fadeTime", 1f);
        SpriteRenderer sprite = go.Add<SpriteRenderer>();
        CircleCollider2D col = go.Add<CircleCollider2D>();
        EnemyController enemy = go.Add<EnemyController>();
        go.SetActive(true);
        Engine.Step(1 / 60f);
        combat.DoDamage(1);
        Assert.False(sprite.enabled || col.enabled || enemy.enabled);
        Assert.Equal(1, wave.GetDeadzone());
        Scene.Run(0.5f);
        Assert.Equal(3, wave.GetDeadzone(), 3);
        Scene.Run(0.6f);
        Assert.True(go == null);
    }
}
