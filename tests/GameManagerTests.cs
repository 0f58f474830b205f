/*
 * Checks that Escape makes GameManager raise Application.quitting once.
 */
using UnityEngine;
using Xunit;

public class GameManagerTests : SceneTests {
    [Fact]
    public void EscapeQuits() {
        GameObject go = Scene.Make();
        go.AddComponent<GameManager>();
        go.SetActive(true);
        int quits = 0;
        Application.quitting += () => quits++;
        Engine.Step(0.1f);
        Assert.Equal(0, quits);
        Input.PressKey(KeyCode.Escape);
        // Two frames after the press, the handler has run exactly once.
        Engine.Step(0.1f);
        Engine.Step(0.1f);
        Assert.Equal(1, quits);
    }
}
