// Plays the Unity engine's part on the stand-in in stubs/UnityEngine: builds part one's scene, registers
// "Part2Scene" for demo's LoadScene, and runs the frames in real time until play ends. The shaders and
// the music are art the project lacks: the materials and the clip are blank, named placeholders.
using System;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

static Renderer Screen()
{
    return new GameObject("screen").AddComponent<Renderer>();
}

static void Music()
{
    var music = new GameObject("music");
    music.AddComponent<MusicScript>();
    music.GetComponent<AudioSource>().clip = AudioClip.Create("music", 44100, 1, 44100, false);
}

var landscape = new Material("landscape");
var screen = Screen();
screen.sharedMaterial = landscape;
var partOne = screen.gameObject.AddComponent<demo>();
partOne.landScapeMaterial = landscape;
partOne.heartStormMaterial = new Material("heartStorm");
Music();

Engine.scenes["Part2Scene"] = () =>
{
    var partTwo = Screen().gameObject.AddComponent<Part2>();
    partTwo.flowerMaterial = new Material("flower");
    partTwo.flowerBigMaterial = new Material("flowerBig");
    partTwo.creditsMaterial = new Material("credits");
    partTwo.theEndMaterial = new Material("theEnd");
    Music();
};

// About 60 frames a second; Escape pressed in the terminal is held as "escape" for that frame.
var clock = Stopwatch.StartNew();
var last = TimeSpan.Zero;
while (Application.isPlaying)
{
    Thread.Sleep(16);
    Engine.keys.Clear();
    while (!Console.IsInputRedirected && Console.KeyAvailable)
        if (Console.ReadKey(true).Key == ConsoleKey.Escape) Engine.keys.Add("escape");
    var now = clock.Elapsed;
    Engine.Frame((float)(now - last).TotalSeconds);
    last = now;
}
