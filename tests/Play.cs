using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the example's scene on the engine's frame loop and presses as a player does.
/// </summary>
static class Play
{
    public static StringWriter Sounds;

    /// <summary>A first start: the statics hold what they hold when the game is launched.</summary>
    public static Scene Start(Action<Scene> setup = null)
    {
        GameConfig.CurrentGameState = GameConfig.cSplit.ToString();
        GameConfig.markersOnColoredCell = false;
        GUISettingss.startNewGame = true;
        GUISettingss.selectionLevel = 0;
        GUISettingss.showHint = true;
        GUISettingss.relaxMode = false;
        GUISettingss.volumeFX = 1;
        Application.platform = RuntimePlatform.LinuxPlayer;
        Screen.width = 800;
        return Load(setup);
    }

    /// <summary>Loads the scene again, as when the game comes back to it, and runs a second.</summary>
    public static Scene Load(Action<Scene> setup = null)
    {
        Engine.Reload();
        Scene scene = new Scene();
        setup?.Invoke(scene);
        Sounds = new StringWriter();
        Console.SetOut(Sounds);
        Scene.Run(1);
        return scene;
    }

    public static void Press(Vector3 screenPoint, float waitAfter)
    {
        Engine.Press(screenPoint);
        Engine.Frame(1 / 60f);
        Scene.Run(waitAfter);
    }

    public static Vector3 On(CCell cell)
    {
        return Camera.main.WorldToScreenPoint(cell.transform.position);
    }

    public static void PressCell(CCell cell)
    {
        Press(On(cell), 0.1f);
    }

    /// <summary>Presses the open wheel's sector of a value, radius pixels from the cell's centre.</summary>
    public static void PressWheel(CCell cell, int value, float radius = 42)
    {
        double angle = (90 + 36 * value) * Math.PI / 180;
        Vector3 point = On(cell) + new Vector3((float)(radius * Math.Cos(angle)), (float)(radius * Math.Sin(angle)), 0);
        Press(point, 0.3f);
    }

    public static Color ColorOf(GameObject obj)
    {
        return obj.GetComponent<Renderer>().material.color;
    }
}
