using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// One class: the stand-in engine's state is static, so these tests must not run in parallel.
public class JobTests
{
    /// <summary>
    /// Xunit makes a new instance for each test, so each test starts with no objects, scenes or
    /// keys, the cursor shown and play on.
    /// </summary>
    public JobTests() => Engine.Reset();

    // Fixed frames of 1/8 s, exact in float, until the given time.
    static void RunUntil(float seconds, ref float now)
    {
        // The loop stops once now reaches seconds and leaves now there for the next call; because
        // 0.125 is exact in binary, RunUntil(78.5f) from 0 runs exactly 628 frames and ends with
        // now at 78.5.
        for (; now < seconds; now += 0.125f) Engine.Frame(0.125f);
    }

    /// <summary>
    /// The material is set before T is added, so T's Awake, which runs inside AddComponent, already
    /// sees it on the renderer.
    /// </summary>
    static (Renderer, T) Screen<T>(string materialName) where T : Component
    {
        var screen = new GameObject("screen");
        var renderer = screen.AddComponent<Renderer>();
        renderer.sharedMaterial = new Material(materialName);
        return (renderer, screen.AddComponent<T>());
    }

    static MusicScript Music() => new GameObject("music").AddComponent<MusicScript>();

    [Fact]
    public void PartOneStepsTheLandscapeShowsTheHeartStormAndLoadsPartTwo()
    {
        var (renderer, demo) = Screen<demo>("landscape");
        // The script gets the very material the renderer shows, so values it sets there can be
        // read back from landscape.
        var landscape = demo.landScapeMaterial = renderer.sharedMaterial;
        var heartStorm = demo.heartStormMaterial = new Material("heartStorm");
        bool partTwoBuilt = false;
        Engine.scenes["Part2Scene"] = () => partTwoBuilt = true;
        float now = 0;

        RunUntil(3, ref now);
        Assert.False(Cursor.visible);
        Assert.Equal(1, landscape.GetInt("_State"));
        RunUntil(19, ref now);
        Assert.Equal(3, landscape.GetInt("_State"));
        Assert.InRange(landscape.GetFloat("_BirdScale"), 1.2f, 1.3f);
        RunUntil(59, ref now);
        Assert.Same(heartStorm, renderer.sharedMaterial);
        Assert.InRange(heartStorm.GetFloat("_Amount"), 0.4f, 0.6f);
        Assert.False(partTwoBuilt);
        RunUntil(78.5f, ref now);
        Assert.True(partTwoBuilt);
        // The overloaded == is true because the scene load destroyed the screen object, which was
        // not kept.
        Assert.True(demo == null);
    }

    [Fact]
    public void PartTwoFadesEachMaterialOnItsOwnCopyAndQuits()
    {
        var (renderer, part2) = Screen<Part2>("blank");
        var flower = part2.flowerMaterial = new Material("flower");
        part2.flowerBigMaterial = new Material("flowerBig");
        part2.creditsMaterial = new Material("credits");
        part2.theEndMaterial = new Material("theEnd");
        float now = 0;

        RunUntil(4, ref now);
        Assert.Equal("flower (Instance)", renderer.sharedMaterial.name);
        Assert.InRange(renderer.sharedMaterial.GetFloat("_Amount"), 0.4f, 0.6f);
        Assert.Equal(0, flower.GetFloat("_Amount"));
        RunUntil(31, ref now);
        Assert.Equal("flowerBig (Instance)", renderer.sharedMaterial.name);
        RunUntil(63, ref now);
        Assert.Equal("credits (Instance)", renderer.sharedMaterial.name);
        RunUntil(77, ref now);
        Assert.Equal("theEnd (Instance)", renderer.sharedMaterial.name);
        Assert.True(Application.isPlaying);
        RunUntil(87.5f, ref now);
        Assert.False(Application.isPlaying);
    }

    [Fact]
    public void MusicSurvivesTheSceneLoadAndItsCopyDestroysItself()
    {
        var first = Music();
        MusicScript second = null;
        Engine.scenes["Part2Scene"] = () => second = Music();
        // The first frame runs Start; LoadScene then only marks the scene, which loads at the end
        // of the next frame.
        Engine.Frame(0.125f);
        SceneManager.LoadScene("Part2Scene");
        Engine.Frame(0.125f);

        Assert.NotNull(second);
        // The scene callback runs after that frame's Start and Update, so only the copy's Awake
        // can have destroyed it.
        Assert.True(second == null);
        Assert.False(first == null);
        Assert.Same(first, MusicScript.GetInstance());
        Assert.True(first.audioData.isPlaying);
    }

    [Fact]
    public void SpectrumPlotPeaksAtTheSineBinAndIsFlatInSilence()
    {
        var music = Music();
        Engine.Frame(0.125f);
        // No clip is playing, so every magnitude is 0 and each red line starts at 10.
        Assert.All(RedPlot(), y => Assert.Equal(10, y));

        // 8192 samples a second: a bin of the 512-sample FFT is 16 Hz wide, so 640 Hz falls in bin 40.
        var clip = AudioClip.Create("sine", 8192, 1, 8192, false);
        clip.SetData(Enumerable.Range(0, 8192).Select(n => MathF.Sin(2 * MathF.PI * 640 * n / 8192)).ToArray(), 0);
        var source = music.GetComponent<AudioSource>();
        source.clip = clip;
        // After one 0.125 s frame the source time is 0.125, so end is sample 1024 and the mix
        // takes samples 512 to 1023 of the sine.
        source.Play(0);
        Engine.Frame(0.125f);
        var red = RedPlot();
        // The plot index k holds bin k + 1, hence the + 1.
        Assert.Equal(40, 1 + Array.IndexOf(red, red.Max()));
    }

    // The frame's red lines in order: line k starts at bin k + 1's value + 10.
    static float[] RedPlot() => Engine.lines.Where(l => l.color.Equals(Color.red)).Select(l => l.start.y).ToArray();

    [Fact]
    public void EscapeEndsPlay()
    {
        Music();
        Engine.keys.Add("escape");
        Engine.Frame(0.125f);
        Assert.False(Application.isPlaying);
    }

    [Fact]
    public void OneLargeFrameChainsSeveralOfPartOnesTransitions()
    {
        var (renderer, demo) = Screen<demo>("landscape");
        demo.landScapeMaterial = renderer.sharedMaterial;
        demo.heartStormMaterial = new Material("heartStorm");
        // One 25 s Update is enough to carry demo through several state changes, up to state 5.
        Engine.Frame(25);
        Assert.Equal(5, demo.state);
        Assert.Equal(5, renderer.sharedMaterial.GetInt("_State"));
    }
}
