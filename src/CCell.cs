using UnityEngine;

/// <summary>
/// A board cell holds its value, eases its material towards that value's colour and owns one pencil
/// marker per possible value.
/// </summary>
[System.Serializable]
public class CCell : MonoBehaviour
{
    /// <summary>
    /// The possible ways to place the markers around a cell.
    /// </summary>
    public enum Patterns
    {
        Box = 0,
        Circle = 1
    }

    /// <summary>
    /// Gets or sets the integer value of this cell. Setting a value also changes
    /// the color of the cell to the color of that integer.
    /// </summary>
    public int IntValue
    {
        get { return integer; }
        set
        {
            integer = value;
            Color newColor = Color.white;
            // 0 means empty. Like any value outside 1..iGridSize it shows white. A value v takes
            // colors[v - 1], so colors needs at least iGridSize entries.
            if (value > 0 && value <= GameConfig.iGridSize)
                newColor = GameConfig.colors[value - 1];

            // Any assignment, including clearing to 0, hides the pencil markers unless
            // markersOnColoredCell is set.
            if (!GameConfig.markersOnColoredCell)
                HideMarkers();

            ChangeColor(newColor);
        }
    }
    /// <summary>
    /// Gets the current color of this cell.
    /// </summary>
    public Color ColorValue
    {
        get { return color; }
    }
    /// <summary>
    /// Gets the markers of this cell.
    /// </summary>
    public GameObject[] Markers
    {
        get { return markers; }
    }

    /// <summary>
    /// The integer value of this cell.
    /// </summary>
    int integer;

    /// <summary>
    /// The region which this cell belongs to.
    /// </summary>
    public int elementOf;

    /// <summary>
    /// If true, the color of the cell is being animated towards its target color.
    /// </summary>
    bool bAnimateColor;

    /// <summary>
    /// If true, the cell is shown with a lower lightness for a lapse of time.
    /// </summary>
    bool bAnimateLightness;

    /// <summary>
    /// If true, the value of this cell was given by the board and not by the player.
    /// </summary>
    public bool isGiven;

    /// <summary>
    /// The prefab used to instantiate the markers of this cell.
    /// </summary>
    public GameObject markerPrefab;

    /// <summary>
    /// The markers of this cell, one per possible integer.
    /// </summary>
    GameObject[] markers;

    /// <summary>
    /// The way the markers are placed around this cell.
    /// </summary>
    public Patterns markerDistributionPattern;

    /// <summary>
    /// Custom ray for the logic of this class.
    /// </summary>
    Ray _ray;

    /// <summary>
    /// Custom hit for the logic of this class.
    /// </summary>
    RaycastHit _hit;

    /// <summary>
    /// Custom timer for the logic of this class.
    /// </summary>
    float _time;

    /// <summary>
    /// The target color of this cell.
    /// </summary>
    Color color = Color.white;

    /// <summary>
    /// The darkened color used while highlighting hints.
    /// </summary>
    Color opaqueColor = Color.gray;

    /// <summary>
    /// The coordinates of this cell in the board.
    /// </summary>
    public Vector2 boardCoord = Vector2.zero;

    /// <summary>
    /// The speed factor of the color animation.
    /// </summary>
    float fKt = 10f;

    /// <summary>
    /// Markers are created at the cell centre before being laid out, because the circle layout adds
    /// its offsets to their current positions.
    /// </summary>
    void Start()
    {
        CreateMarkers();

        if (markerDistributionPattern == Patterns.Box)
            DistributeMarkersOverBox();
        else if (markerDistributionPattern == Patterns.Circle)
            DistributeMarkersOverCircle();

        HideMarkers();
    }

    void Update()
    {
        /// animate the color of the cell towards its target color.
        if (bAnimateColor)
        {
            Renderer cellRenderer = transform.GetComponent<Renderer>();
            // Each frame closes Time.deltaTime * fKt of the remaining gap; at 60 fps with fKt 10
            // that is about a sixth.
            cellRenderer.material.color = Color.Lerp(cellRenderer.material.color,
                color, Time.deltaTime * fKt);
            // The lerp alone only approaches the target, so the animation stops once Unity's
            // approximate Color equality holds.
            if (cellRenderer.material.color == color)
                bAnimateColor = false;
        }

        /// after the hint time lapse, restore the color of the cell.
        if (bAnimateLightness)
        {
            _time -= Time.deltaTime;
            if (_time <= 0)
            {
                _time = 0;
                // The cell jumps straight back to its target colour instead of easing.
                transform.GetComponent<Renderer>().material.color = color;
                bAnimateLightness = false;
            }
        }
    }

    /// <summary>
    /// Instantiates one marker per possible integer, each one with the color of
    /// its integer.
    /// </summary>
    private void CreateMarkers()
    {
        int count = GameConfig.iGridSize;
        markers = new GameObject[count];
        float markerZ = markerPrefab.transform.position.z;
        Vector3 markerPos = new Vector3(transform.position.x,
            transform.position.y, markerZ);

        // The loop fills in reverse, but markers[i] always gets colors[i], so index i is the
        // marker of integer i + 1.
        for (int i = count - 1; i >= 0; i--)
        {
            GameObject marker = Instantiate<GameObject>(markerPrefab, markerPos,
                Quaternion.identity);
            marker.GetComponent<Renderer>().material.color = GameConfig.colors[i];
            marker.transform.parent = transform;
            markers[i] = marker;
        }
    }

    /// <summary>
    /// Places the markers in a square grid over the cell.
    /// </summary>
    private void DistributeMarkersOverBox()
    {
        int side = GameConfig.iSqrtGridSize;
        // With side 3 and cellLength 1 the step is 1/3, so markers sit at offsets -1/3, 0 and +1/3
        // on each axis, row-major from the top-left.
        float step = GameConfig.cellLength / side;
        Vector3 center = transform.position;
        float xPos = center.x - step;
        float yPos = center.y + step;
        float markerZ = markerPrefab.transform.position.z;
        int index = 0;

        for (int row = 0; row < side; row++)
        {
            for (int col = 0; col < side; col++)
            {
                markers[index].transform.position = new Vector3(xPos, yPos, markerZ);
                xPos += step;
                index++;
            }
            xPos = center.x - step;
            yPos -= step;
        }
    }

    /// <summary>
    /// Places the markers in a circle around the cell.
    /// </summary>
    private void DistributeMarkersOverCircle()
    {
        int count = GameConfig.iGridSize;
        float radius = GameConfig.markRadius;
        float step = 2 * Mathf.PI / count;
        // With 9 markers the step is 40 degrees and the first angle is 70. markers[8] lands at 70
        // and markers[0] at 110, so indices rise counterclockwise with the gap at the top.
        float angle = Mathf.PI / 2 - step / 2;

        for (int i = count - 1; i >= 0; i--)
        {
            Vector3 offset = new Vector3(radius * Mathf.Cos(angle),
                radius * Mathf.Sin(angle), 0);
            markers[i].transform.position = markers[i].transform.position + offset;
            angle -= step;
        }
    }

    /// <summary>
    /// Hides all markers of this cell.
    /// </summary>
    public void HideMarkers()
    {
        // IntValue can be set before Start has created the markers, hence the null check.
        if (markers != null)
        {
            foreach (GameObject marker in markers)
                marker.GetComponent<Renderer>().enabled = false;
        }
    }

    /// <summary>
    /// Toggles the visibility of the marker of an integer.
    /// </summary>
    /// <param name="index">
    /// The integer whose marker is toggled, starting at 1.
    /// </param>
    public void EnableMarkerOf(int index)
    {
        // index is 1-based; 0 or anything above iGridSize is out of range.
        Renderer markerRenderer = markers[index - 1].GetComponent<Renderer>();
        markerRenderer.enabled = !markerRenderer.enabled;
    }

    public void OnHover()
    {
    }

    /// <summary>
    /// Starts animating this cell towards a new color.
    /// </summary>
    /// <param name="color">
    /// The new color of the cell.
    /// </param>
    public void ChangeColor(Color color)
    {
        this.color = color;
        bAnimateColor = true;
    }

    /// <summary>
    /// Darkens this cell for a lapse of time.
    /// </summary>
    /// <param name="lightness">
    /// The factor by which the color components are divided.
    /// </param>
    /// <param name="time">
    /// The time lapse the cell stays darkened.
    /// </param>
    public void ChangeColorLightness(int lightness, float time)
    {
        // This darkens from the target colour, not the animated one. With lightness = 3,
        // (0.9, 0.6, 0.3) becomes (0.3, 0.2, 0.1). Alpha is set to 1.
        opaqueColor = new Color(color.r / lightness, color.g / lightness, color.b / lightness);
        transform.GetComponent<Renderer>().material.color = opaqueColor;
        _time = time;
        bAnimateLightness = true;
    }
}
