// The host's part: the scene that a Unity scene file would hold, built in code.
using UnityEngine;

/// <summary>
/// The game's scene: its settings, two cameras, the board, the game manager and the two wheels.
/// Its GameConfig fields may be set before the first frame runs.
/// </summary>
public class Scene
{
    public GameConfig config;
    public Camera mainCamera;
    public CSudoku sudoku;
    public GameManager manager;
    public CGUIWheel colorWheel;
    public CGUIWheel markerWheel;
    public GameObject gameOver;

    public Scene()
    {
        config = new GameObject("GameConfig").AddComponent<GameConfig>();
        config.colorList = new Color[] {
            new Color(1, 0, 0), new Color(0, 1, 0), new Color(0, 0, 1),
            new Color(1, 1, 0), new Color(0, 1, 1), new Color(1, 0, 1),
            new Color(1, 0.5f, 0), new Color(0.5f, 0, 1), new Color(0.5f, 0.5f, 1) };
        mainCamera = NewCamera("Main Camera");
        Camera guiCamera = NewCamera("GUI Camera");

        GameObject marker = new GameObject("Marker");
        marker.active = false;
        marker.transform.position = new Vector3(0, 0, -0.1f);
        marker.AddComponent<Renderer>();
        GameObject cell = new GameObject("Cell");
        cell.active = false;
        cell.AddComponent<Renderer>();
        cell.AddComponent<BoxCollider>().size = new Vector3(1, 1, 0);
        CCell cellScript = cell.AddComponent<CCell>();
        cellScript.markerDistributionPattern = CCell.Patterns.Box;
        cellScript.markerPrefab = marker;
        sudoku = new GameObject("Sudoku").AddComponent<CSudoku>();
        sudoku.cellPrefab = cell;

        manager = new GameObject("GameManager").AddComponent<GameManager>();
        manager.sudokuPrefab = sudoku.gameObject;
        manager.newGameClip = new AudioClip("newGame");
        manager.gameCompletedClip = new AudioClip("gameCompleted");
        manager.cellSelectedClip = new AudioClip("cellSelected");
        manager.valueEnteredClip = new AudioClip("valueEntered");
        manager.valueDeniedClip = new AudioClip("valueDenied");
        manager.valueDeletedClip = new AudioClip("valueDeleted");
        manager.sevenSeg = new GUIStyle();
        gameOver = new GameObject("GameOver");
        gameOver.active = false;
        manager.gameOver = gameOver;

        colorWheel = NewWheel("ColorWheel", guiCamera);
        markerWheel = NewWheel("MarkerWheel", guiCamera);
        manager.colorWheelPrefab = colorWheel.gameObject;
        manager.markerWheelPrefab = markerWheel.gameObject;
    }

    Camera NewCamera(string name)
    {
        GameObject camera = new GameObject(name);
        camera.transform.position = new Vector3(0, 0, -5);
        return camera.AddComponent<Camera>();
    }

    /// <summary>
    /// A wheel behind the board, out of the main camera's view until a cell is chosen: part 0
    /// clears, parts 1 to 9 take the colours.
    /// </summary>
    CGUIWheel NewWheel(string name, Camera guiCamera)
    {
        GameObject wheelObj = new GameObject(name);
        wheelObj.transform.position = new Vector3(12, 0, 1);
        wheelObj.AddComponent<BoxCollider>().size = new Vector3(2, 2, 0);
        CGUIWheel wheel = wheelObj.AddComponent<CGUIWheel>();
        wheel.parts = new GameObject[10];
        for (int i = 0; i < wheel.parts.Length; i++)
        {
            wheel.parts[i] = new GameObject(name + "Part" + i);
            wheel.parts[i].AddComponent<Renderer>();
        }
        wheel.carret = new GameObject(name + "Carret");
        wheel.carret.AddComponent<Renderer>();
        wheel.cShapeGUIcamera = guiCamera;
        wheel.mainCamera = mainCamera.gameObject;
        wheel.coolDownTime = 0.2f;
        return wheel;
    }

    /// <summary>
    /// Runs frames at 60 per second for the given time.
    /// </summary>
    public static void Run(float seconds)
    {
        for (int i = 0; i < (int)System.Math.Round(seconds * 60); i++)
            Engine.Frame(1 / 60f);
    }

    /// <summary>
    /// The screen: each cell's colour as its number in colorList, '.' for white and '#' for any
    /// other shade; then the markers that show, the drawn time and the game-over state.
    /// </summary>
    public string Screen()
    {
        System.Text.StringBuilder text = new System.Text.StringBuilder();
        CCell[] cells = sudoku.Cells;
        for (int c = 0; c < cells.Length; c++)
        {
            Color color = cells[c].GetComponent<Renderer>().material.color;
            int index = System.Array.FindIndex(config.colorList, listed => listed == color);
            text.Append(index >= 0 ? (char)('1' + index) : color == Color.white ? '.' : '#');
            if (c % 9 == 8)
                text.Append('\n');
        }
        for (int c = 0; c < cells.Length; c++)
        {
            string shown = "";
            for (int m = 0; m < cells[c].Markers.Length; m++)
                if (cells[c].Markers[m].GetComponent<Renderer>().enabled)
                    shown += " " + (m + 1);
            if (shown != "")
                text.Append("markers " + (c / 9 + 1) + " " + (c % 9 + 1) + ":" + shown + "\n");
        }
        if (GUI.drawnText != null)
            text.Append("timer " + GUI.drawnText + "\n");
        if (gameOver.active)
            text.Append("game over\n");
        return text.ToString();
    }
}
