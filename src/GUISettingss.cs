/// <summary>
/// The menu's settings live in statics, so GameConfig and GameManager read and write them without
/// a reference.
/// </summary>
public class GUISettingss
{
    /// <summary>
    /// The level of difficulty chosen in the menu, from 0 (Beginner) to 4 (Extreme).
    /// </summary>
    public static int selectionLevel = 0;

    /// <summary>
    /// If true, tapping a given cell shows the hint for its colour.
    /// </summary>
    public static bool showHint = true;

    /// <summary>
    /// If true, the game is played without a timer.
    /// </summary>
    public static bool relaxMode = false;

    /// <summary>
    /// The volume of all sound effects.
    /// </summary>
    public static float volumeFX = 1.0f;

    /// <summary>
    /// If true, the next start is a new game; GameConfig clears it and completion sets it again.
    /// </summary>
    public static bool startNewGame = true;

    /// <summary>
    /// The time taken in the current game, which a loaded game continues from.
    /// </summary>
    public static float savedTime = 0.0f;

    /// <summary>
    /// The screen width under which the GUI is scaled.
    /// </summary>
    public static int widthLimit = 800;
}
