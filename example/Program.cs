// The engine's part: builds one scene in code, each object set up inactive as a scene file would and
// then activated, and runs frames on a timeline read from standard input. A line is
// `<seconds> [name[=value]] ...`: each name an input axis or button held for that many seconds (1 when
// no value is given), or Escape, pressed once. After each line it prints what happened.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

// Parsing and the report's formats use the invariant culture, so a timeline written with '.'
// decimals reads and prints the same on any machine.
CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
// Every non-prefab object made below, collected so that all are activated only once the whole
// scene is built.
var toActivate = new List<GameObject>();

// The object is switched off before any component is added, so AddComponent's AwakeAll returns
// early and no Awake runs until fields are set. Prefabs stay off this list: inactive, they are
// skipped by FindObjectsOfType and serve only as templates.
GameObject Make(string name, string tag = "Untagged", float x = 0, float y = 0, bool prefab = false, Transform parent = null) {
    GameObject go = new GameObject(name) { tag = tag };
    go.SetActive(false);
    go.transform.parent = parent;
    go.transform.position = new Vector3(x, y, 0);
    if (!prefab) {
        toActivate.Add(go);
    }
    return go;
}

// fields: name, value, name, value, ...
T Add<T>(GameObject go, params object[] fields) where T : Component, new() {
    T c = go.AddComponent<T>();
    for (int i = 0; i < fields.Length; i += 2) {
        Inspector.Set(c, (string)fields[i], fields[i + 1]);
    }
    return c;
}

// An inactive projectile template handed to FireScript as its projectile; it is never activated
// itself.
GameObject Bullet(string name) {
    GameObject go = Make(name, prefab: true);
    Add<Projectile>(go);
    Add<Rigidbody2D>(go, "drag", 10f);
    Add<CircleCollider2D>(go, "isTrigger", true, "radius", 0.1f);
    Add<TimeDilation>(go);
    return go;
}

// One bullet per offset, with angles spread evenly about zero by angle × (2i − n + 1), so n = 2
// and angle 5 give −5 and 5, and n = 1 gives 0. Each bullet deals 1, and reloading takes twice the
// fire period.
FireScript Gun(GameObject go, string bullet, float angle, float speed, float period, float clip, params Vector2[] offsets) {
    int n = offsets.Length;
    return Add<FireScript>(go, "projectile", Bullet(bullet), "projectileCount", n,
        "angles", Enumerable.Range(0, n).Select(i => angle * (2 * i - n + 1)).ToArray(), "speeds", Enumerable.Repeat(speed, n).ToArray(),
        "damage", Enumerable.Repeat(1f, n).ToArray(), "offsets", offsets, "firePeriod", period, "reloadPeriod", 2 * period, "clipSize", clip);
}

// A row of count renderers from x −8, 0.5 apart, switched on with the rest of the scene.
SpriteRenderer[] Slots(int count, float y) =>
    Enumerable.Range(0, count).Select(i => Add<SpriteRenderer>(Make("Slot", x: 0.5f * i - 8, y: y))).ToArray();

// The camera's trigger circle covers the view and marks the screen bounds.
GameObject cam = Make("Main Camera", "MainCamera");
Add<Camera>(cam);
Add<WaveShaderEffect>(cam);
Add<CircleCollider2D>(cam, "isTrigger", true, "radius", 10.5f);
Add<GameManager>(Make("Game Manager"));

GameObject player = Make("Player", "Player", 0, -3);
Add<Rigidbody2D>(player, "drag", 5f);
Add<CircleCollider2D>(player);
// The player's field, a child WaveEmitter handed to PlayerControl; the report prints its
// amplitude.
WaveEmitter field = Add<WaveEmitter>(Make("Field", "TimeDilation", parent: player.transform), "period", 1f, "wavelength", 0.1f, "range", 0.3f);
PlayerControl control = Add<PlayerControl>(player, "speed", 1.5f, "fieldPowerup", field);
FireScript gun = Gun(player, "Player Projectile", 5f, 8f, 0.2f, 6f, new Vector2(-0.3f, 0.8f), new Vector2(0.3f, 0.8f));
Add<TimeDilation>(player);
Add<Combat>(player, "maxHealth", 5f);
Add<Shield>(player, "shieldGraphic", Add<SpriteRenderer>(Make("Shield", parent: player.transform)));

GameObject enemy = Make("Enemy", "TimeDilation", prefab: true);
Add<EnemyController>(enemy, "speed", 0.5f, "aimAtPlayer", true);
Add<Rigidbody2D>(enemy, "drag", 3f);
Add<CircleCollider2D>(enemy);
Add<SpriteRenderer>(enemy);
Add<TimeDilation>(enemy);
Gun(enemy, "Enemy Projectile", 0f, 2f, 1.5f, 2f, new Vector2(0, -0.8f));
Add<Combat>(enemy, "maxHealth", 2f);
Add<WaveEmitter>(enemy, "period", 1f, "amplitude", 1f, "wavelength", 0.1f, "range", 0.2f, "fadeTime", 1f);
// Path points are offsets from the spawner, as EnemyTests expects (0, 1) from a spawner at x 3 to
// become (3, 1); here they lie at x −7.5, 0 and 9.5 on y 2.
Add<SpawnScript>(Make("Spawner", x: -9.5f, y: 2), "spawnObject", enemy, "spawnTime", 1f, "spawnCount", 3, "timeBetweenSpawns", 1.5f,
    "movePath", new[] { new Vector2(2, 0), new Vector2(9.5f, 0), new Vector2(19, 0) });

SpriteRenderer[] ammoSlots = Slots(6, -4.5f), powerSlots = Slots(5, -4.8f);
Add<AmmoBarUI>(Make("Ammo Bar"), "ammo", gun, "fullAmmo", ammoSlots);
Add<PowerupBarUI>(Make("Powerup Bar"), "playerPowerup", control, "fullAmmo", powerSlots);
// Awake runs here, object by object in creation order, after every field and cross-reference is
// set.
toActivate.ForEach(go => go.SetActive(true));

bool quit = false;
// Set when the application quits (GameManagerTests shows Escape doing so); it ends both the frame
// loop and the reading of lines.
Application.quitting += () => quit = true;
// Axes set by the previous line; they are reset to 0 before the next line applies its own, so a
// hold lasts one line.
var held = new List<string>();
string line;
while (!quit && (line = Console.ReadLine()) != null) {
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0) {
        continue;
    }
    held.ForEach(name => Input.SetAxis(name, 0));
    held.Clear();
    foreach (string[] pair in words.Skip(1).Select(w => w.Split('='))) {
        if (pair[0] == "Escape") {
            // Escape is pressed, not held, so it stays out of held.
            Input.PressKey(KeyCode.Escape);
        } else {
            Input.SetAxis(pair[0], pair.Length > 1 ? float.Parse(pair[1]) : 1);
            held.Add(pair[0]);
        }
    }
    // Frames of 1/60 s: 0.25 seconds gives 15 frames, 0.01 gives 1, and anything under 1/120 s
    // runs none.
    for (int i = 0; i < Math.Round(float.Parse(words[0]) * 60) && !quit; i++) {
        Engine.Step(1 / 60f);
    }
    Vector3 p = player.transform.position;
    Console.WriteLine($"t={Time.time:0.00} player=({p.x:0.00},{p.y:0.00}) clip={gun.GetCurrentClipSize()} ammo-bar={ammoSlots.Count(s => s.enabled)}"
        + $" power={control.GetPowerupPercentage() * 100:0}% power-bar={powerSlots.Count(s => s.enabled)} field={field.amplitude:0.00}"
        + $" enemies={Object.FindObjectsOfType<EnemyController>().Length} projectiles={Object.FindObjectsOfType<Projectile>().Length}");
}
if (quit) {
    Console.WriteLine("quit");
}
