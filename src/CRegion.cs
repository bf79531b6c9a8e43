using System;
using System.Collections;

/// <summary>
/// The cells of one region; a valid board repeats no value within it.
/// </summary>
public class CRegion
{
    /// <summary>
    /// Gets the size of the cells envolved in this region.
    /// </summary>
    public int Size
    {
        get { return size; }
    }
    /// <summary>
    /// Gets the collection of cells of this regions.
    /// </summary>
    public Hashtable Cells
    {
        get { return cells; }
    }
    /// <summary>
    /// The collection of cells of this regions.
    /// </summary>
    Hashtable cells;

    /// <summary>
    /// The size of the cells envolved in this region.
    /// </summary>
    int size;

    /// <summary>
    /// Initialize the current region object with a valid region size.
    /// </summary>
    /// <param name="size">
    /// The size which the region will be initialized with. Must be a square value
    /// of an one-digit number.
    /// </param>
    public CRegion(int size)
    {
        this.size = size;
        // size is only the initial capacity; more cells can still be added.
        cells = new Hashtable(size);
    }

    /// <summary>
    /// Verifies if the current region contains an integer.
    /// </summary>
    /// <param name="valueOfCell">
    /// The integer used as parameter to verify this region.
    /// </param>
    /// <returns>
    /// If the integer is inside the current's region, returns true. Else, returns false.
    /// </returns>
    public bool Contains(int valueOfCell)
    {
        // This reads each cell's live IntValue; the values stored at AddCell time are not
        // consulted. Contains(0) is true while any cell in the region is empty.
        foreach (CCell current in cells.Keys)
        {
            if (current.IntValue == valueOfCell)
                return true;
        }
        return false;
    }
    /// <summary>
    /// Add a cell to the current region.
    /// </summary>
    /// <param name="cell">
    /// A cell that will be added to the current region.
    /// </param>
    public void AddCell(CCell cell)
    {
        // Adding the same cell twice has no effect.
        if (!cells.Contains(cell))
        {
            cells.Add(cell, cell.IntValue);
        }
    }
}
