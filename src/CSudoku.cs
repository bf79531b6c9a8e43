using UnityEngine;
using System;

/// <summary>
/// Builds the grid of cells and regions, fills it with values, then hides some cells for play.
/// </summary>
public class CSudoku : MonoBehaviour
{
    /// <summary>
    /// Gets the size of the current Sudoku set.
    /// </summary>
    public int Size
    {
        get { return size; }
    }
    /// <summary>
    /// Gets the array of cells of the current Sudoku.
    /// </summary>
    public CCell[] Cells
    {
        get { return cells; }
    }

    /// <summary>
    /// Contains a reference to the prefab to instantiate cells.
    /// </summary>
    public GameObject cellPrefab;

    /// <summary>
    /// Contains the array of cells of the current Sudoku.
    /// </summary>
    CCell[] cells;

    /// <summary>
    /// Contains the array of regions in the Sudoku.
    /// </summary>
    CRegion[] regions;

    /// <summary>
    /// Contains the size of the Sudoku.
    /// </summary>
    int size;

    /// <summary>
    /// Contains a reference for a custom cell.
    /// </summary>
    GameObject _cellObj;

    /// <summary>
    /// Contains a reference for a custom CCell script.
    /// </summary>
    CCell _cell;

    /// <summary>
    /// Its purpose is to create all the cells of the board game of this Sudoku.
    /// </summary>
    /// <param name="size">
    /// The number of cells in a row, column or region.
    /// </param>
    public void CreateSudoku(int size)
    {

        this.size = size;
        // The layout loops below use GameConfig.iGridSize, so size must equal it.
        cells = new CCell[size * size];
        regions = new CRegion[size];

        /// instatiate all regions...
        for (int i = 0; i < size; i++)
        {
            regions[i] = new CRegion(size);
        }

        /// Initialize main variables...
        float distBox = GameConfig.fBoxDist;
        // Centres run from -4.2 to 4.2 on both axes: one unit per cell plus a 0.2 gap after every
        // third row and column.
        float xPos = -4.0f - distBox;
        float yPos = 4f + distBox;
        int sqrtOfSize = GameConfig.iSqrtGridSize;
        int initRegion = 1, region = 1, id = 0;

        /// Iterate over all cell positions and creates it...
		for(int i = 0; i < GameConfig.iGridSize; i++)
		{
            if (i == sqrtOfSize || i == sqrtOfSize * 2)
            {
                // i + 1 is the first region of the next band only because a band is 3 rows high:
                // rows 3 and 6 start regions 4 and 7.
                initRegion = i + 1;
                yPos -= distBox;
            }

            xPos = -4.0f - distBox;
            region = initRegion;

            for (int j = 0; j < GameConfig.iGridSize; j++)
            {
                if (j == sqrtOfSize || j == sqrtOfSize * 2)
                {
                    region++;
                    xPos += distBox;
                }

                /// Create a cell that will be part of the Sudoku.
                CreateCell(new Vector3(xPos, yPos, 0), region, id);
                // ids are row-major from the top row, so id = row * 9 + column.
                id++;

                xPos += 1;
            }

            yPos -= 1;
		}
    }

    /// <summary>
    /// Creates a new cell GameObject.
    /// </summary>
    /// <param name="pos">
    /// The position where the current cell will be placed.
    /// </param>
    /// <param name="ofRegion">
    /// The region which the current cell belongs to.
    /// </param>
    /// <param name="cellID">
    /// The index of the cell array where the new cell will be stored at.
    /// </param>
    private void CreateCell(Vector3 pos, int ofRegion, int cellID)
    {
        _cellObj = Instantiate(cellPrefab, pos, Quaternion.identity) as GameObject;
        _cellObj.transform.parent = this.transform;
        _cell = _cellObj.GetComponent<CCell>();
        _cell.boardCoord = Helpers.Coordinates.PosToBoardCoord(pos);
        _cell.elementOf = ofRegion;
        // Regions are numbered from 1, so elementOf runs from 1 to size.
        regions[ofRegion - 1].AddCell(_cell);

        cells[cellID] = _cell;
    }
    /// <summary>
    /// Initilize all cells proper values.
    /// </summary>
    public void CreateGivens()
    {
        int[] initValues = new int[GameConfig.iGridSize];
        for(int i = 0; i < GameConfig.iGridSize; i++)
        {
            initValues[i] = i + 1;
        }

        // Every filled cell is marked as given; HideCells then clears some of them.
        FillBoard(ref initValues, false);
        HideCells(GameConfig.iLvlofDf);
    }
    /// <summary>
    /// Fill the cells of the board game with non-repeated integers of a sequence.
    /// </summary>
    /// <param name="values">
    /// The integer sequence of numbers to extract each cell's value.
    /// </param>
    /// <param name="cellFilled">
    /// If true, the current cell already holds a value of the sequence.
    /// </param>
    private void FillBoard(ref int[] values, bool cellFilled)
    {
        bool failed;
        do
        {
            /// test all cells whether they can share a number of the current sequence.
            foreach (CCell current in cells)
            {
                /// random the sequence.
                ShuffleArray(values);
                for (int i = 0; i < GameConfig.iGridSize; i++)
                {
                    // cellFilled makes the first value that passes the rules stick, and the rest of
                    // the shuffle is skipped.
                    if (!cellFilled && MatchRulesOfCell(values[i], current))
                    {
                        /// if the integer matches all Sudoku rules, a new integer is
                        /// created and assigned to this cell.
                        current.IntValue = values[i];
                        current.isGiven = true;
                        cellFilled = true;
                    }
                }
                cellFilled = false;
            }

            /// if any cell failed to contain a valid integer...
            failed = false;
            foreach (CCell current in cells)
            {
                // The greedy pass can reach a cell where no value fits, leaving it at 0.
                if (current.IntValue == 0)
                {
                    failed = true;
                    break;
                }
            }

            /// reset all values and start this logic from the beginning.
            if (failed)
            {
                // Every value is cleared and filling restarts with fresh shuffles; isGiven flags
                // stay as they were.
                foreach (CCell current in cells)
                    current.IntValue = 0;
            }
        } while (failed);
    }
    /// <summary>
    /// Hide a N number of cells to configure the level of difficult of the game.
    /// </summary>
    /// <param name="nCells">
    /// The number of cells to be hidden.
    /// </param>
    private void HideCells(int nCells)
    {
        /// Followith this iteration process, the adequate number of cells is 
        /// hidden.
        int N = 0, index;
        int iTotalCells = GameConfig.iGridSize * GameConfig.iGridSize;
        while (N < nCells)
        {
            // Picks repeat until nCells distinct given cells are cleared, so nCells must not
            // exceed the number of givens or the loop never ends.
            index = UnityEngine.Random.Range(0, iTotalCells);
            if (cells[index].isGiven)
            {
                cells[index].IntValue = 0;
                cells[index].isGiven = false;
                N++;
            }
        }
    }
    /// <summary>
    /// Verifies if the entire board game has been filled by the user.
    /// </summary>
    /// <returns>
    /// If all cells are filled, returns true. Else, returns false.
    /// </returns>
    public bool GameCompleted()
    {
        foreach (CCell current in cells)
        {
            if (current.IntValue == 0)
                return false;
        }
        return true;
    }
    /// <summary>
    /// Highlights only the positions in the board of the Sudoku cells where may 
    /// the integer "hintValue" be inserted by the player.
    /// </summary>
    /// <param name="hintValue">
    /// The hint integer value to be evaluated.
    /// </param>
    public void ShowHint(int hintValue)
    {
        /// darkens all cells which hold another value or can't take "hintValue".
        foreach(CCell current in cells)
        {
            // Cells that already hold hintValue, and empty cells that can take it, keep their
            // colour.
            if ((current.IntValue != hintValue && current.IntValue != 0) ||
                (current.IntValue == 0 && !MatchRulesOfCell(hintValue, current)))
            {
                current.ChangeColorLightness(GameConfig.hintLightness,
                    GameConfig.hintTime);
            }
        }
    }

    /// <summary>
    /// Changes the position of all elements in the array.
    /// </summary>
    /// <param name="array">
    /// The array of integers.
    /// </param>
    private void ShuffleArray(int[] array)
    {
        for(int i = 0; i < array.Length; i++)
        {
            // This is a Fisher-Yates shuffle. Random.Range with ints excludes the maximum, so the
            // swap partner runs from i to the last index.
            swap(array, i, UnityEngine.Random.Range(i, array.Length));
        }
    }

    /// <summary>
    /// Changes the position of two element in the array "arr". The change occurs
    /// between the two positions provided by "id1" and "id2".
    /// </summary>
    /// <param name="arr">
    /// The array of integers.
    /// </param>
    /// <param name="id1">
    /// The first position to be changed.
    /// </param>
    /// <param name="id2">
    /// The second position to be changed.
    /// </param>
    private void swap(int[] arr, int id1, int id2)
    {
        int aux = arr[id1];
        arr[id1] = arr[id2];
        arr[id2] = aux;
    }

    /// <summary>
    /// Verifies if a specific integer mathces all Sudoku rules.
    /// </summary>
    /// <param name="integer">
    /// The integer to test.
    /// </param>
    /// <param name="testCell">
    /// The cell which this integer must be inserted at.
    /// </param>
    /// <returns>
    /// The integer must not repeat its value on its cell row, cell col or region.
    /// </returns>
    public bool MatchRulesOfCell(int integer, CCell testCell)
    {
        /// Iterates to test if the tested integer is not repeated one of the
        /// cell's ones.
        foreach (CCell current in cells)
        {
            // Rows are matched by boardCoord.y and columns by x. The test cell itself is included,
            // so a cell already holding integer always fails.
            if (testCell.boardCoord.y == current.boardCoord.y
                && integer == current.IntValue)
                return false;

            if (testCell.boardCoord.x == current.boardCoord.x
                && integer == current.IntValue)
                return false;
        }

        /// Each cell in this board belongs to a specific region. A region is a
        /// set of NxN cells, which there is no repeated integer. Thus, get the
        /// index of the region which this cell belongs to, and test it.
        int region = testCell.elementOf - 1;

        /// See if the integer will not repeat in this region.
        if (regions[region].Contains(integer))
            return false;

        return true;
    }
}
