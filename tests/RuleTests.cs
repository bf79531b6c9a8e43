/*
 * Tests that drive the game through Play's helpers. Each test starts the scene fresh with
 * Play.Start, may change objects in the setup callback before the first frame runs, then presses,
 * edits cells or reads GameConfig and checks the result. The tests share static GameConfig and
 * GUISettingss state, so the assembly attribute in Play runs them one at a time.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules, branches and error paths that the game rests on.
/// </summary>
public class RuleTests
{
    [Fact]
    public void MatchRulesOfCellRefusesAValueInTheRowColumnRegionOrTheCellItself()
    {
        Scene scene = Play.Start();
        CCell[] cells = scene.sudoku.Cells;
        foreach (CCell cell in cells)
            cell.IntValue = 0;
        cells[8].IntValue = 1;
        cells[72].IntValue = 2;
        cells[20].IntValue = 3;
        cells[80].IntValue = 4;

        Assert.False(scene.sudoku.MatchRulesOfCell(1, cells[0]));
        Assert.False(scene.sudoku.MatchRulesOfCell(2, cells[0]));
        Assert.False(scene.sudoku.MatchRulesOfCell(3, cells[0]));
        Assert.True(scene.sudoku.MatchRulesOfCell(4, cells[0]));
        // A value already in the cell itself also counts as a clash.
        cells[0].IntValue = 5;
        Assert.False(scene.sudoku.MatchRulesOfCell(5, cells[0]));
    }

    [Fact]
    public void WheelCentreOpensTheMarkerWheelAndAPressPastTheRingChoosesNothing()
    {
        Scene scene = Play.Start();
        CCell cell = scene.sudoku.Cells.First(c => c.IntValue == 0);
        Play.PressCell(cell);
        // 20 px right of the centre lies inside the 42 px radius that PressWheel uses for sectors.
        Play.Press(Play.On(cell) + new Vector3(20, 0, 0), 0.3f);
        Assert.True(scene.markerWheel.isHovering);

        // (55, 55) is about 78 px from the centre, past the ring, so the press closes the wheel
        // without setting a marker.
        Play.Press(Play.On(cell) + new Vector3(55, 55, 0), 0.3f);
        Assert.False(scene.markerWheel.isHovering);
        Assert.DoesNotContain(cell.Markers, m => m.GetComponent<Renderer>().enabled);

        Play.PressCell(cell);
        Play.Press(Play.On(cell) + new Vector3(55, 55, 0), 0.3f);
        Assert.False(scene.colorWheel.isHovering);
        Assert.Equal(0, cell.IntValue);
        // No sound line containing "value" reaches the console captured in Play.Sounds.
        Assert.DoesNotContain("value", Play.Sounds.ToString());
    }

    [Fact]
    public void SelectionLevelOutsideTheMenusRangeKeepsTheEarlierCount()
    {
        GameConfig.iLvlofDf = 5;
        // Start resets selectionLevel to 0, and the setup callback then overrides it to 7 before
        // the first frame.
        Scene scene = Play.Start(s => GUISettingss.selectionLevel = 7);
        Assert.Equal(5, scene.sudoku.Cells.Count(c => c.IntValue == 0));
    }

    [Fact]
    public void SaveStringHoldsTimeCountAndElevenFieldsACellThatLoadGameStateReadsBack()
    {
        Scene scene = Play.Start();
        CCell[] cells = scene.sudoku.Cells;
        string[] fields = GameConfig.CurrentGameState.Split(GameConfig.cSplit);
        // One time field, the count "81", 11 fields per cell and one more field: 2 + 891 + 1 =
        // 894.
        Assert.Equal(2 + 81 * 11 + 1, fields.Length);
        Assert.Equal("81", fields[1]);
        for (int c = 0; c < 81; c++)
        {
            Assert.Equal(cells[c].IntValue.ToString(), fields[2 + c * 11]);
            Assert.Equal(cells[c].isGiven ? "1" : "0", fields[3 + c * 11]);
        }

        // Cell 80 is left out so that its edits below don't overlap the marker edit.
        int empty = System.Array.FindIndex(cells, c => c.IntValue == 0 && c != cells[80]);
        // A cell's 11 fields are its value, its given flag and nine marker flags, so offset 2 + 8
        // is marker 8.
        fields[2 + empty * 11 + 2 + 8] = "1";
        fields[2 + 80 * 11] = "0";
        fields[3 + 80 * 11] = "0";
        GameConfig.CurrentGameState = string.Join(GameConfig.cSplit, fields);
        cells = Play.Load().sudoku.Cells;
        Assert.Equal(new[] { 8 }, Enumerable.Range(0, 9).Where(m => cells[empty].Markers[m].GetComponent<Renderer>().enabled));
        Assert.Equal(0, cells[80].IntValue);
        Assert.False(cells[80].isGiven);
    }

    [Fact]
    public void FormatTimeShowsMinutesSecondsAndTenths()
    {
        Assert.Equal("00:00:00", Helpers.Texts.FormatTime(0));
        Assert.Equal("01:15:03", Helpers.Texts.FormatTime(75.36f));
        // 3599.95 s gives 59 min, 59 s and tenth 9, so the time shows 59:59:09 rather than rolling
        // over.
        Assert.Equal("59:59:09", Helpers.Texts.FormatTime(3599.95f));
    }

    [Fact]
    public void MarkersAreLaidOutInABoxOrOnACircleAroundTheirCell()
    {
        CCell cell = Play.Start().sudoku.Cells[0];
        for (int i = 0; i < 9; i++)
        {
            Vector3 position = cell.Markers[i].transform.position;
            // i % 3 and i / 3 give a column and a row from -1 to 1, spaced a third of a unit
            // apart. Rows run downward.
            Assert.Equal(cell.transform.position.x + (i % 3 - 1) / 3f, position.x, 4);
            Assert.Equal(cell.transform.position.y - (i / 3 - 1) / 3f, position.y, 4);
            Assert.Equal(-0.1f, position.z, 4);
        }

        cell = Play.Start(s => s.sudoku.cellPrefab.GetComponent<CCell>().markerDistributionPattern = CCell.Patterns.Circle).sudoku.Cells[0];
        for (int i = 0; i < 9; i++)
        {
            // Marker i sits at 40i − 250 degrees on a 0.3 radius. Marker 0 is at 110°.
            double angle = (40 * i - 250) * System.Math.PI / 180;
            Vector3 position = cell.Markers[i].transform.position;
            Assert.Equal(cell.transform.position.x + 0.3 * System.Math.Cos(angle), position.x, 4);
            Assert.Equal(cell.transform.position.y + 0.3 * System.Math.Sin(angle), position.y, 4);
        }
    }

    [Fact]
    public void HintLightnessAndTimeAreHeldToTheirRangesEveryFrame()
    {
        Scene scene = Play.Start(s =>
        {
            s.config.hintLightnessController = 20;
            s.config.hintTimeController = 0.1f;
        });
        // 20 is held to a maximum of 10, and 0.1 is raised to a minimum of 0.5.
        Assert.Equal(10, GameConfig.hintLightness);
        Assert.Equal(0.5f, GameConfig.hintTime);

        scene.config.hintLightnessController = 1;
        scene.config.hintTimeController = 9;
        // One frame clamps the values again, so 1 becomes 3 and 9 becomes 3.
        Engine.Frame(1 / 60f);
        Assert.Equal(3, GameConfig.hintLightness);
        Assert.Equal(3f, GameConfig.hintTime);
    }

    [Fact]
    public void AValueOutsideOneToNineShowsWhite()
    {
        CCell cell = Play.Start().sudoku.Cells.First(c => c.isGiven);
        cell.IntValue = 10;
        Scene.Run(2);
        Assert.Equal(Color.white, Play.ColorOf(cell.gameObject));
    }
}
