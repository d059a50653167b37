// A stand-in for the Unity engine, not the engine: time, input, randomness, logging, quitting and the
// components the scripts use, with only the members they and examples/Play call.
using System;
using System.Collections.Generic;

namespace UnityEngine;

public static class Time
{
    public static float timeScale = 1;
}

public static class Input
{
    // the key examples/Play presses in this frame
    public static string key;

    public static bool GetKeyDown(string name) => name == key;
}

public static class Random
{
    static System.Random random = new System.Random();

    public static void InitState(int seed) => random = new System.Random(seed);
    public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
    public static float Range(float minInclusive, float maxInclusive) => minInclusive + (float)random.NextDouble() * (maxInclusive - minInclusive);
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
}

public static class Application
{
    public static event Action quitting;

    public static void Quit() => quitting?.Invoke();
}

public class Sprite : Object { }

// a box of that size about the object's position
public class Collider : Component
{
    public Vector3 size;
}

public class Animator : Component
{
    readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
    public float speed = 1;

    public void SetBool(string name, bool value) => bools[name] = value;
    public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;
}

public class AudioSource : Component
{
    public bool isPlaying { get; private set; }

    public void Play() => isPlaying = true;
    public void Stop() => isPlaying = false;
}

public class ParticleSystem : Component
{
    public bool isPlaying { get; private set; }
    public bool isPaused { get; private set; }

    public void Play() => (isPlaying, isPaused) = (true, false);
    public void Pause() => (isPlaying, isPaused) = (false, true);
    public void Stop() => (isPlaying, isPaused) = (false, false);
}
