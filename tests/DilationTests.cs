/*
 * Checks the dilation a TimeDilation reads near a WaveEmitter, and which WaveShaderEffect
 * GetInstance returns once a second is added.
 */
using UnityEngine;
using Xunit;

public class DilationTests : SceneTests {
    [Fact]
    public void EvenWaveBufferGivesDilationOneAndTheNewestEffectWins() {
        GameObject cam = Scene.Make("MainCamera");
        cam.Add<Camera>();
        WaveShaderEffect first = cam.Add<WaveShaderEffect>();
        cam.SetActive(true);
        GameObject emitter = Scene.Make("TimeDilation", 1, 1);
        emitter.Add<WaveEmitter>("amplitude", 2f, "period", 1f, "wavelength", 0.1f, "range", 0.5f);
        emitter.SetActive(true);
        Scene.Make("Player").SetActive(true);
        GameObject thing = Scene.Make(x: 2);
        TimeDilation td = thing.Add<TimeDilation>();
        thing.SetActive(true);
        Scene.Run(0.5f);
        Assert.Equal(1f, td.GetDilation());
        Assert.Same(first, WaveShaderEffect.GetInstance());

        // Added to an active object, so it Awakes at once; a frame later it is the instance and
        // the first is destroyed.
        WaveShaderEffect second = cam.AddComponent<WaveShaderEffect>();
        Engine.Step(1 / 60f);
        Assert.Same(second, WaveShaderEffect.GetInstance());
        Assert.True(first == null);
        Assert.Equal(1f, td.GetDilation());
    }
}
