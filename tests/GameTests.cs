/*
 * Drives the game through the example's Scene and a Play helper that starts or loads a game,
 * presses cells and wheel parts, and reads colours and the sound lines written so far. Each test
 * checks one behaviour by reading the board's cells, the wheels, the camera and the GUI and
 * GUISettingss statics after the presses. Allowed is the rule check the game is compared against:
 * it scans all 81 cells for the value in the same row, column or 3×3 region.
 */
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;

/// <summary>
/// One test for each thing the game does, played through the example's scene.
/// </summary>
public class GameTests
{
    /// <summary>True when no other cell in the row, column or region of cells[index] holds value.</summary>
    public static bool Allowed(CCell[] cells, int index, int value)
    {
        // Region test: i / 27 is the band of three rows and i % 9 / 3 the stack of three columns;
        // for index 40 both are 1. The cell itself is scanned too, so a caller empties it first
        // when checking a value it already holds.
        return !Enumerable.Range(0, 81).Any(i => cells[i].IntValue == value &&
            (i / 9 == index / 9 || i % 9 == index % 9 || (i / 27 == index / 27 && i % 9 / 3 == index % 9 / 3)));
    }

    [Fact]
    public void NewGameFillsABoardThatBreaksNoRuleAndEmptiesTheLevelsCells()
    {
        Scene scene = Play.Start();
        CCell[] cells = scene.sudoku.Cells;

        Assert.Equal(81, cells.Length);
        for (int i = 0; i < 81; i++)
        {
            // Columns step 1 unit from -4.2 with a 0.2 gap after each block of three, and rows
            // step down the same way: cell 40 sits at (-4.2 + 4 + 0.2, 4.2 - 4 - 0.2) = (0, 0).
            Assert.Equal(-4.2f + i % 9 + 0.2f * (i % 9 / 3), cells[i].transform.position.x, 3);
            Assert.Equal(4.2f - i / 9 - 0.2f * (i / 27), cells[i].transform.position.y, 3);
            // Regions are numbered 1 to 9 across, then down: cell 40 gives 1 * 3 + 1 + 1 = 5.
            Assert.Equal(i / 27 * 3 + i % 9 / 3 + 1, cells[i].elementOf);
            Assert.Equal(cells[i].IntValue != 0, cells[i].isGiven);
            int value = cells[i].IntValue;
            // Emptied so Allowed does not count the cell's own value as a clash, then restored so
            // later cells see the full board.
            cells[i].IntValue = 0;
            Assert.True(value == 0 || Allowed(cells, i, value));
            cells[i].IntValue = value;
        }
        Assert.InRange(cells.Count(c => c.IntValue == 0), 10, 18);
        Assert.Contains("sound newGame 1", Play.Sounds.ToString());
        Assert.StartsWith("00:00:", GUI.drawnText);
    }

    [Fact]
    public void EnteringAColourFollowsTheRulesAndGivensNeverOpenTheWheel()
    {
        Scene scene = Play.Start();
        CCell[] cells = scene.sudoku.Cells;
        // Pressing a given leaves the colour wheel closed.
        Play.PressCell(cells.First(c => c.isGiven));
        Assert.False(scene.colorWheel.isHovering);

        int index = System.Array.FindIndex(cells, c => c.IntValue == 0);
        CCell cell = cells[index];
        int allowed = Enumerable.Range(1, 9).First(v => Allowed(cells, index, v));
        // The first value the empty cell may take and the first it may not, by the same rule the
        // game enforces.
        int denied = Enumerable.Range(1, 9).First(v => !Allowed(cells, index, v));
        Play.PressCell(cell);
        Assert.Contains("sound cellSelected", Play.Sounds.ToString());
        Assert.True(scene.colorWheel.parts[1].GetComponent<Renderer>().enabled);
        Assert.Equal(cell.transform.position.x, scene.colorWheel.transform.position.x);

        Play.PressWheel(cell, denied);
        Assert.Equal(0, cell.IntValue);
        Assert.Contains("sound valueDenied", Play.Sounds.ToString());
        Assert.False(scene.colorWheel.parts[1].GetComponent<Renderer>().enabled);

        Play.PressCell(cell);
        Play.PressWheel(cell, allowed);
        Assert.Equal(allowed, cell.IntValue);
        Assert.Contains("sound valueEntered", Play.Sounds.ToString());
        // Right after entry the cell has not yet reached its colour; after 1.5 s of frames it
        // matches the colour list entry for the value, which sits at index value - 1.
        Assert.NotEqual(scene.config.colorList[allowed - 1], Play.ColorOf(cell.gameObject));
        Scene.Run(1.5f);
        Assert.Equal(scene.config.colorList[allowed - 1], Play.ColorOf(cell.gameObject));

        Play.PressCell(cell);
        // Wheel part 0 clears the cell.
        Play.PressWheel(cell, 0);
        Assert.Equal(0, cell.IntValue);
        Assert.Contains("sound valueDeleted", Play.Sounds.ToString());
    }

    static bool[] Shown(CCell cell)
    {
        return cell.Markers.Select(m => m.GetComponent<Renderer>().enabled).ToArray();
    }

    static void PressMarker(CCell cell, int value)
    {
        Play.PressCell(cell);
        // A second press on the cell and 0.3 s of waiting, so the next press lands on the marker
        // wheel rather than the colour wheel.
        Play.Press(Play.On(cell), 0.3f);
        Play.PressWheel(cell, value);
    }

    [Fact]
    public void PencilMarkersToggleHideAndGoWhenTheCellGetsAValue()
    {
        Scene scene = Play.Start();
        CCell[] cells = scene.sudoku.Cells;
        int index = System.Array.FindIndex(cells, c => c.IntValue == 0);
        CCell cell = cells[index];

        PressMarker(cell, 4);
        PressMarker(cell, 7);
        PressMarker(cell, 4);
        // 4 on, 7 on, 4 off leaves only marker 7; part 0 then clears them all.
        Assert.Equal(new[] { 7 }, Enumerable.Range(1, 9).Where(v => Shown(cell)[v - 1]));
        PressMarker(cell, 0);
        Assert.DoesNotContain(true, Shown(cell));

        PressMarker(cell, 5);
        Play.PressCell(cell);
        // Giving the cell a value removes marker 5, and a later press off the board while the
        // marker wheel waits sets none again.
        Play.PressWheel(cell, Enumerable.Range(1, 9).First(v => Allowed(cells, index, v)));
        // A press off the board while the marker wheel waits to open.
        Play.PressCell(cell);
        Play.Press(Play.On(cell), 0);
        Play.Press(new Vector3(10, 10, 0), 0.3f);
        Assert.DoesNotContain(true, Shown(cell));
    }

    [Fact]
    public void HintDarkensTheCellsThatCannotTakeTheGivensValueForHintTime()
    {
        Scene scene = Play.Start();
        CCell[] cells = scene.sudoku.Cells;
        // One more second so the cells' colours have settled before they are read.
        Scene.Run(1);
        CCell given = cells.First(c => c.isGiven);
        Color[] before = cells.Select(c => Play.ColorOf(c.gameObject)).ToArray();

        Play.Press(Play.On(given), 0);
        for (int i = 0; i < 81; i++)
        {
            int value = cells[i].IntValue;
            // Darkened are empty cells where the given's value would break a rule and filled cells
            // holding another value; each channel is divided by 3, so (0.9, 0.6, 0.3) becomes
            // (0.3, 0.2, 0.1).
            bool dark = value == 0 ? !Allowed(cells, i, given.IntValue) : value != given.IntValue;
            Color shade = dark ? new Color(before[i].r / 3, before[i].g / 3, before[i].b / 3) : before[i];
            Assert.Equal(shade, Play.ColorOf(cells[i].gameObject));
        }
        Scene.Run(0.5f);
        // Half a second later the hint is gone and every cell has its colour back.
        Assert.Equal(before, cells.Select(c => Play.ColorOf(c.gameObject)));
    }

    [Fact]
    public void TimerDrawsMinutesSecondsAndTenthsAndScalesOnNarrowScreens()
    {
        Play.Start();
        Scene.Run(0.55f);
        Assert.Equal("00:01:05", GUI.drawnText);
        // At 800 pixels, equal to widthLimit, the GUI is unscaled; at 400 it is scaled by 400 /
        // 800 = 0.5.
        Assert.Equal(1, GUI.matrix.lossyScale.x);

        Screen.width = 400;
        Scene.Run(0.1f);
        Assert.Equal(0.5f, GUI.matrix.lossyScale.x);
    }

    [Fact]
    public void SavedGameComesBackWithValuesGivensMarkersAndTime()
    {
        Scene scene = Play.Start();
        CCell[] cells = scene.sudoku.Cells;
        int index = System.Array.FindIndex(cells, c => c.IntValue == 0);
        Play.PressCell(cells[index]);
        Play.PressWheel(cells[index], Enumerable.Range(1, 9).First(v => Allowed(cells, index, v)));
        int marked = System.Array.FindIndex(cells, c => c.IntValue == 0);
        // A marker on the first empty cell stays; on the last empty cell a marker is set and then
        // cleared with part 0, so exactly one marker should come back.
        PressMarker(cells[marked], 3);
        CCell cleared = cells.Last(c => c.IntValue == 0);
        PressMarker(cleared, 5);
        PressMarker(cleared, 0);
        int[] values = cells.Select(c => c.IntValue).ToArray();
        bool[] givens = cells.Select(c => c.isGiven).ToArray();
        float time = GUISettingss.savedTime;

        scene = Play.Load();
        cells = scene.sudoku.Cells;
        Assert.Equal(values, cells.Select(c => c.IntValue));
        Assert.Equal(givens, cells.Select(c => c.isGiven));
        // Markers are numbered cell * 9 + value - 1, so marker 3 on cell marked is marked * 9 + 2.
        Assert.Equal(new[] { marked * 9 + 2 }, Enumerable.Range(0, 81 * 9).Where(m => Shown(cells[m / 9])[m % 9]));
        // The loaded game continues from the saved time, about one second further on.
        Assert.InRange(GUISettingss.savedTime, time + 0.9f, time + 1.1f);
        // A loaded game plays no newGame sound.
        Assert.DoesNotContain("newGame", Play.Sounds.ToString());

        scene = Play.Start(s => s.config.manageSettings = true);
        values = scene.sudoku.Cells.Select(c => c.IntValue).ToArray();
        // With manageSettings on, loading still brings back the board that was started.
        scene = Play.Load(s => s.config.manageSettings = true);
        Assert.Equal(values, scene.sudoku.Cells.Select(c => c.IntValue));
    }

    [Fact]
    public void CompletingTheBoardStopsTheTimerShowsGameOverAndTheNextStartIsNew()
    {
        // Settings that give a board with a single empty cell, as the check after Load confirms.
        System.Action<Scene> oneEmpty = s =>
        {
            s.config.manageSettings = true;
            s.config.levelOfDifficulty = (GameConfig.Difficulties)9;
            GameConfig.iLvlofDf = 1;
        };
        Scene scene = Play.Start(oneEmpty);
        CCell[] cells = scene.sudoku.Cells;
        int index = System.Array.FindIndex(cells, c => c.IntValue == 0);
        Play.PressCell(cells[index]);
        // Each row holds 1 to 9, which sum to 45, and the empty cell counts as 0, so the missing
        // value is 45 less the row's sum: a row summing to 40 needs 5.
        Play.PressWheel(cells[index], 45 - cells.Skip(index / 9 * 9).Take(9).Sum(c => c.IntValue));

        Assert.True(scene.gameOver.active);
        Assert.Contains("sound gameCompleted", Play.Sounds.ToString());
        string time = GUI.drawnText;
        // After another second the timer text is unchanged: the timer has stopped.
        Scene.Run(1);
        Assert.Equal(time, GUI.drawnText);
        Assert.True(GUISettingss.startNewGame);

        // Because completion sets startNewGame, this Load starts a new game rather than reopening
        // the finished one.
        scene = Play.Load(oneEmpty);
        Assert.Single(scene.sudoku.Cells, c => c.IntValue == 0);
        Assert.False(scene.gameOver.active);
    }

    [Fact]
    public void SettingsComeFromTheInspectorWithManageSettingsElseFromTheMenu()
    {
        Scene scene = Play.Start(s =>
        {
            s.config.manageSettings = true;
            s.config.levelOfDifficulty = GameConfig.Difficulties.Hard;
            s.config.relaxMode = true;
            s.config.enableShowHint = false;
            s.config.leaveMarkersOnColoredCell = true;
        });
        // Hard leaves 40 to 48 empty cells, and relax mode draws no timer, so drawnText stays
        // null.
        Assert.InRange(scene.sudoku.Cells.Count(c => c.IntValue == 0), 40, 48);
        Assert.Null(GUI.drawnText);
        Assert.False(GameConfig.showHint);
        Assert.True(GameConfig.markersOnColoredCell);

        // Without manageSettings the menu's statics apply: level 2 leaves 30 to 38 empty cells and
        // the 0.5 volume shows in the sound line.
        scene = Play.Start(s =>
        {
            GUISettingss.selectionLevel = 2;
            GUISettingss.showHint = false;
            GUISettingss.relaxMode = true;
            GUISettingss.volumeFX = 0.5f;
        });
        Assert.InRange(scene.sudoku.Cells.Count(c => c.IntValue == 0), 30, 38);
        Assert.Null(GUI.drawnText);
        Assert.False(GameConfig.showHint);
        Assert.Contains("sound newGame 0.5", Play.Sounds.ToString());
    }

    [Fact]
    public void HandheldWheelIsLargerAndMovesTheCameraFromTheLastColumn()
    {
        Scene scene = Play.Start(s => Application.platform = RuntimePlatform.Android);
        CCell[] cells = scene.sudoku.Cells;
        // Board columns run from -4 to 4, so x == 4 is the last column; if no cell there is empty,
        // one is emptied by hand so the press opens the wheel.
        int index = System.Array.FindIndex(cells, c => c.IntValue == 0 && c.boardCoord.x == 4);
        if (index < 0)
        {
            index = System.Array.FindIndex(cells, c => c.boardCoord.x == 4);
            cells[index].isGiven = false;
            cells[index].IntValue = 0;
        }
        Assert.Equal(1.5f, scene.colorWheel.transform.localScale.x);

        Play.PressCell(cells[index]);
        // Opening the wheel from the last column shifts the camera 1 unit right; entering a value
        // returns it to 0.
        Assert.Equal(1, scene.mainCamera.transform.position.x);
        int value = Enumerable.Range(1, 9).First(v => Allowed(cells, index, v));
        Play.PressWheel(cells[index], value, 80);
        Assert.Equal(value, cells[index].IntValue);
        Assert.Equal(0, scene.mainCamera.transform.position.x);
    }

    [Fact]
    public void MirrorReflectsItsOriginalAcrossTheGround()
    {
        // After Reload only these two objects exist, and one frame runs the Mirror.
        Engine.Reload();
        GameObject original = new GameObject("Original");
        Mirror mirror = new GameObject("Mirror").AddComponent<Mirror>();
        mirror.original = original.transform;
        original.transform.position = new Vector3(1, 2, 3);
        original.transform.rotation = new Quaternion(0.1f, 0.2f, 0.3f, 0.9f);
        Engine.Frame(1 / 60f);

        // Reflection across the ground plane y = 0: the position's y is negated, and the
        // rotation's y and w change sign.
        Assert.Equal(new Vector3(1, -2, 3), mirror.transform.position);
        Assert.Equal(new Quaternion(0.1f, -0.2f, 0.3f, -0.9f), mirror.transform.rotation);
    }

    [Fact]
    public void HelpersReadTextWithoutItsMarkAndWriteTheSaveFormat()
    {
        // The UTF-8 byte-order mark comes before the text, and both helpers must skip it.
        byte[] text = Encoding.UTF8.GetPreamble().Concat(Encoding.UTF8.GetBytes("<a>b</a>")).ToArray();
        Assert.Equal("<a>b</a>", Helpers.Texts.GetTextWithoutBOM(new TextAsset(text)));
        System.Xml.XmlTextReader reader = Helpers.Texts.GetReader(new TextAsset(text));
        reader.MoveToContent();
        Assert.Equal("b", reader.ReadElementContentAsString());

        // Each value ends with '|'; booleans become 1 and 0, and a Vector2 becomes x|y.
        Assert.Equal("a|1|0|7|1.5|2|3|", Helpers.Texts.ToSaveFormat("a") + Helpers.Texts.ToSaveFormat(true) +
            Helpers.Texts.ToSaveFormat(false) + Helpers.Texts.ToSaveFormat(7) + Helpers.Texts.ToSaveFormat(new Vector2(1.5f, 2)) +
            Helpers.Texts.ToSaveFormat('3'));
        // Board coordinates count whole cells from the centre cell at (0, 0), so the gaps between
        // blocks fall away: (4.2, -2.2) lies in cell (4, -2).
        Assert.Equal(new Vector2(4, -2), Helpers.Coordinates.PosToBoardCoord(new Vector3(4.2f, -2.2f, 0)));
    }
}
