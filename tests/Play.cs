using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the example's scene as a player would: a fresh world each time, PlayerPrefs
/// cleared, then the saved state a test needs.</summary>
public abstract class Play
{
    protected Scene scene;
    protected HG_Controller C => scene.controller;
    protected HG_Draw D => scene.draw;

    /// <summary>An English system, unless a test sets another.</summary>
    protected Play()
    {
        Environment.SetEnvironmentVariable("LANG", "en_US.UTF-8");
    }

    protected void Start(params (string key, int value)[] _saved)
    {
        PlayerPrefs.DeleteAll();
        foreach (var s in _saved)
            PlayerPrefs.SetInt(s.key, s.value);
        scene = Scene.Build();
    }

    protected void Run(params string[] _lines)
    {
        foreach (string line in _lines)
            scene.Run(line);
    }

    /// <summary>The screen pixel of a world point on a level of size 5.</summary>
    protected static string At(float _x, float _y) =>
        (540 + _x * 192).ToString(CultureInfo.InvariantCulture) + " " + (960 + _y * 192).ToString(CultureInfo.InvariantCulture);

    /// <summary>A stroke from one world point to another in steps of at most 0.2.</summary>
    protected void Stroke(float _x0, float _y0, float _x1, float _y1, bool _release = true)
    {
        int steps = (int)Math.Ceiling(new Vector2(_x1 - _x0, _y1 - _y0).magnitude / 0.2f - 1e-4f);
        Run("down " + At(_x0, _y0));
        for (int i = 1; i <= steps; i++)
            Run("drag " + At(_x0 + (_x1 - _x0) * i / steps, _y0 + (_y1 - _y0) * i / steps));
        if (_release)
            Run("up " + At(_x1, _y1));
    }

    /// <summary>The ball2 next to the ball, and the 1.6 s until the win panel.</summary>
    protected void Win() => Run("move ball2 -1.2 0.8", "wait 100");

    protected static string Log(Action _act)
    {
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try
        {
            _act();
        }
        finally
        {
            Console.SetOut(console);
        }
        return log.ToString();
    }
}
