using UnityEngine;
using System;

/// <summary>
/// Settings live in statics so other scripts can read them without a reference. Start copies the
/// inspector or menu choices into them.
/// </summary>
[System.Serializable]
[ExecuteInEditMode]
public class GameConfig : MonoBehaviour
{
    public Color[] colorList;
    public static Color[] colors;

    public bool manageSettings;

    /// <summary>
    /// It contains the set of possible sizes of a default 9x9 grid game.
    /// </summary>
    public enum RegionSizes
    {
        Three = 0,
        Two = 1,
        Four = 2
    }

    /// <summary>
    /// It contains the set of default levels of difficulties of a default sudoku
    /// logick puzzle game.
    /// </summary>
    public enum Difficulties
    {
        Beginner = 0,
        Easy = 1,
        Normal = 2,
        Hard = 3,
        Extreme = 4
    }

    /// <summary>
    /// It holds the current size for a nxn (9x9) grid. This variable indeed is not
    /// changed anywhere and it is not exposed for enditing reasons.
    /// </summary>
    public static int iGridSize = 9;
    /// <summary>
    /// It holds the square root of the grid size, which is the size of one region.
    /// </summary>
    public static int iSqrtGridSize = 3;
    /// <summary>
    /// It holds the value of the gap between grids (regions).
    /// </summary>
    public static float fBoxDist = 0.2f;
    /// <summary>
    /// It holds the size of one empty and single cell of the grid. By default this
    /// value is the size of one unit length.
    /// </summary>
    public static float cellLength = 1.0f;

    /// <summary>
    /// It holds the level of difficulty to play the game, as the number of
    /// hidden cells.
    /// </summary>
    public static int iLvlofDf = 30;

    /// <summary>
    /// The custom character to split informations of the game state at each
    /// save and load processes.
    /// </summary>
    public static char cSplit = '|';
    /// <summary>
    /// The state of the current game contained in a string format.
    /// </summary>
    public static string CurrentGameState = GameConfig.cSplit.ToString();

    /// <summary>
    /// If true, the system should try to load the game from a previous state.
    /// </summary>
    public static bool loadGame = false;
    /// <summary>
    /// If true, the hint button will be enable to use. Otherwise, this button
    /// will be disabled.
    /// </summary>
    public static bool showHint = false;

    /// <summary>
    /// If true, a timer appears on the game and everytime game is finished, the
    /// time will be set in a leader board.
    /// </summary>
    public static bool showTimer = true;
    /// <summary>
    /// The lightness to highlight only the possible cells to be used with the
    /// integer hint wanted by a player.
    /// </summary>
    public static int hintLightness = 3;
    /// <summary>
    /// The time lapse to remain the highlight of the possible cells to be used
    /// with the integer hint wanted by a player.
    /// </summary>
    public static float hintTime = 0.5f;

    /// <summary>
    /// The volume to control all sound effects of this game.
    /// </summary>
    public static float soundsVolume = 1.0f;

    /// <summary>
    /// The radii of all markers circular positioning, if the case. This default
    /// value will work well with the default cell, which own scale is equal to
    /// (1,1,1).
    /// </summary>
    public static float markRadius = 0.3f;

    /// <summary>
    /// If true, the markers stay visible when a cell gets a colored value.
    /// </summary>
    public static bool markersOnColoredCell = false;

    public RegionSizes regionSize;

    public Difficulties levelOfDifficulty;

    public bool relaxMode;

    public bool leaveMarkersOnColoredCell;

    public bool enableShowHint = true;
    
    void Start()
    {
        // colors shares the inspector array, which needs at least iGridSize entries because CCell
        // reads colors[value - 1].
        colors = colorList;
        // 9 gives 3. The cast truncates, so a non-square grid size gives a smaller region side.
        iSqrtGridSize = (int)Math.Sqrt(iGridSize);

        if(manageSettings)
        {
            // CurrentGameState starts as the lone separator, so any other value means a state has
            // been saved.
            if (CurrentGameState != cSplit.ToString())
            {
                loadGame = true;
            }
            else
            {
                loadGame = false;
            }

            if (levelOfDifficulty == Difficulties.Beginner)
            {
                // Random.Range with ints excludes the maximum, so Beginner hides 10 to 18 cells,
                // Easy 20 to 28, up to 50 to 58 for Extreme.
                iLvlofDf = UnityEngine.Random.Range(10, 19);
            }
            else if (levelOfDifficulty == Difficulties.Easy)
            {
                iLvlofDf = UnityEngine.Random.Range(20, 29);
            }
            else if (levelOfDifficulty == Difficulties.Normal)
            {
                iLvlofDf = UnityEngine.Random.Range(30, 39);
            }
            else if (levelOfDifficulty == Difficulties.Hard)
            {
                iLvlofDf = UnityEngine.Random.Range(40, 49);
            }
            else if (levelOfDifficulty == Difficulties.Extreme)
            {
                iLvlofDf = UnityEngine.Random.Range(50, 59);
            }

            showTimer = !relaxMode;
            showHint = enableShowHint;
            markersOnColoredCell = leaveMarkersOnColoredCell;
        }
        else
        {
            // On the menu path, a selectionLevel outside 0 to 4 keeps the previous iLvlofDf (30 by
            // default), and markersOnColoredCell is left unchanged.
            loadGame = !GUISettingss.startNewGame;

            if (GUISettingss.selectionLevel == 0)
            {
                iLvlofDf = UnityEngine.Random.Range(10, 19);
            }
            else if (GUISettingss.selectionLevel == 1)
            {
                iLvlofDf = UnityEngine.Random.Range(20, 29);
            }
            else if (GUISettingss.selectionLevel == 2)
            {
                iLvlofDf = UnityEngine.Random.Range(30, 39);
            }
            else if (GUISettingss.selectionLevel == 3)
            {
                iLvlofDf = UnityEngine.Random.Range(40, 49);
            }
            else if (GUISettingss.selectionLevel == 4)
            {
                iLvlofDf = UnityEngine.Random.Range(50, 59);
            }

            showHint = GUISettingss.showHint;
            showTimer = !GUISettingss.relaxMode;
            soundsVolume = GUISettingss.volumeFX;

            // Once cleared, the next Start on this path sets loadGame.
            GUISettingss.startNewGame = false;
        }
    }

    void Update()
    {
        // With ExecuteInEditMode this also runs in the editor. The statics are overwritten every
        // frame, so the inspector fields win: lightness is held to 3 to 10 (the default 2 becomes
        // 3) and time to 0.5 to 3 s.
        hintLightnessController = Mathf.Clamp(hintLightnessController, 3, 10);
        hintLightness = hintLightnessController;
        hintTimeController = Mathf.Clamp(hintTimeController, 0.5f, 3f);
        hintTime = hintTimeController;
    }

    public static void SaveGameState(float time, CCell[] cells)
    {
        // The layout is time, the cell count (81), then for each cell its value, its given flag
        // and one visibility flag per marker, giving 2 + 81 * 11 = 893 entries.
        string str = Helpers.Texts.ToSaveFormat(time);
        int size = iGridSize * iGridSize;
        str += Helpers.Texts.ToSaveFormat(size);
        foreach (CCell current in cells)
        {
            str += Helpers.Texts.ToSaveFormat(current.IntValue);
            str += Helpers.Texts.ToSaveFormat(current.isGiven);

            // Markers is null until the cell's Start has run, so saving before then throws.
            foreach (GameObject marker in current.Markers)
            {
                str += Helpers.Texts.ToSaveFormat(
                    marker.GetComponent<Renderer>().enabled);
            }
        }

        CurrentGameState = str;
    }

    public int hintLightnessController = 2;

    public float hintTimeController = 0.5f;

}
