/*
 * Runs one sudoku round. Start builds a grid of GameConfig.iGridSize, waits a frame, gives both
 * wheels GameConfig.colors, then either restores a saved state or creates givens and saves. Update
 * advances the timer, raycasts pointer clicks into cells to show hints or open the value wheel or
 * the marker wheel, and applies a released wheel's choice. Each accepted change goes through
 * NewEntry, which saves the board and ends the game once it is complete. OnGUI scales the GUI,
 * draws the timer and runs the end-of-game steps once.
 */
using UnityEngine;
using System.Collections;

public class GameManager : MonoBehaviour {
	
	public bool mobile;
	public Vector3 position;

	public GameObject sudokuPrefab;
	private CSudoku sudoku;
	
	public GameObject colorWheelPrefab;
	private CGUIWheel colorWheel;
	
	public GameObject markerWheelPrefab;
	private CGUIWheel markerWheel;
	
	private bool isGameStarted;
	private bool isGameEnded;
	
	private Ray _ray;
	private RaycastHit _hit;
	private GameObject _cellObj;
	private CCell _cell;
	
	private float timeTaken;
	private float startTime;
		
	/// <summary>
	/// Shared static flags reset in Start; this class sets firstPush only to true and clears
	/// secondPush but never sets it true.
	/// </summary>
	public static bool firstPush = false;
	public static bool secondPush = false;
	

	public AudioClip newGameClip;
	public AudioClip gameCompletedClip;
	public AudioClip cellSelectedClip;
	public AudioClip valueEnteredClip;
	public AudioClip valueDeniedClip;
	public AudioClip valueDeletedClip;
	
	public GUIStyle sevenSeg;

	/// <summary>
	/// Makes the end-of-game steps in OnGUI run only once.
	/// </summary>
	bool endFlag;
	
	public GameObject gameOver;

	
	float maxwidth;
	float maxheight;

	IEnumerator Start() {

		if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.Android)
        {
           mobile = true;
        }
	
		endFlag = false;
		sudoku = sudokuPrefab.GetComponent<CSudoku>(); 		
		
		sudoku.CreateSudoku(GameConfig.iGridSize);
		
		// Until this yield resumes, isGameStarted is still false, so Update ignores input for that
		// frame.
		yield return null;
		
		colorWheel = colorWheelPrefab.GetComponent<CGUIWheel>();
		colorWheel.SetColors(GameConfig.colors);
		
		markerWheel = markerWheelPrefab.GetComponent<CGUIWheel>();
		markerWheel.SetColors(GameConfig.colors);
		
		// When loading, LoadGameState sets startTime before its first yield, so the timer resumes
		// at once. A new game starts at zero, and NewEntry saves the fresh givens.
		if (GameConfig.loadGame) {
			StartCoroutine(LoadGameState(GameConfig.CurrentGameState));
		} else {
			if (newGameClip)
				AudioSource.PlayClipAtPoint(newGameClip, Camera.main.transform.position, GameConfig.soundsVolume);
			
			startTime = 0.0f;
			timeTaken = 0.0f;
			
			sudoku.CreateGivens();
			NewEntry();
		}
		
		// start game
		isGameStarted = true;        	
		firstPush = false;
		secondPush = false;
    }
    
	void Update() {
		
		if (isGameStarted) {
			// The timer is the saved offset plus the time since level load: savedTime 120 with 5 s
			// since load gives 125. Writing savedTime every frame keeps it current for the next
			// load.
			timeTaken = startTime + Time.timeSinceLevelLoad;
			GUISettingss.savedTime = timeTaken;
			
			if (mobile)
			{
				// With no touch, position keeps the last touch point.
				if (Input.touchCount >  0)
				{
					position = Input.GetTouch(0).position; 
				}
			}
			else
			{
				position = Input.mousePosition;
			} 
			
			// select cell
			if (!colorWheel.isHovering && !markerWheel.isHovering) {
				
				if(Input.GetMouseButtonDown(0) && GameConfig.showHint)
				{	
					_ray   = Camera.main.ScreenPointToRay(position);
					if(Physics.Raycast(_ray, out _hit, 10)) {
						_cellObj = _hit.collider.gameObject;
						_cell = _cellObj.GetComponent<CCell>();
					}
					// A miss leaves _hit empty, and the test below is false.
					if (_hit.transform && _hit.transform.name == "Cell(Clone)" && _cell.IntValue != 0 && _cell.isGiven)
					{
						sudoku.ShowHint(_cell.IntValue);
						secondPush = false;
					}
				}
				
 				// The value wheel opens only on a non-given cell, and only while no marker
 				// selection is pending.
 				if (Input.GetMouseButtonDown(0) && colorWheel.isSelectable && !secondPush)
				{
					_ray   = Camera.main.ScreenPointToRay(position);
					if(Physics.Raycast(_ray, out _hit, 10)) {
						_cellObj = _hit.collider.gameObject;
						_cell = _cellObj.GetComponent<CCell>();
						if (_hit.transform.name == "Cell(Clone)" && !_cell.isGiven)
						{
							if (cellSelectedClip)
								AudioSource.PlayClipAtPoint(cellSelectedClip, Camera.main.transform.position, GameConfig.soundsVolume);
							
							firstPush = true;
							colorWheel.ActivateSelectionOf(_cellObj);
						}
					}
				}

				// Reuses the ray from the last click rather than casting a new one. Only empty
				// non-given cells (value <= 0) open the marker wheel; a filled one cancels the
				// pending marker selection.
				if (secondPush && markerWheel.isSelectable)
				{		
					if (Physics.Raycast(_ray, out _hit, 10)) {
						_cellObj = _hit.collider.gameObject;
						_cell = _cellObj.GetComponent<CCell>();						
					}
					if (_hit.transform && _hit.transform.name == "Cell(Clone)" && !_cell.isGiven)
					{
						if (_cell.IntValue <= 0)
						{
							markerWheel.ActivateSelectionOf(_cellObj);
						}
						else {
							secondPush = false;
						}
					}
				}
			}
						
			if (colorWheel.isDown && colorWheel.CurrentCell != null) {
				int selectedValue = colorWheel.SelectedInteger;
				// -1 means the wheel has no choice. 0 clears the cell without a rule check, and
				// any other value must pass MatchRulesOfCell or the cell stays unchanged.
				if (selectedValue != -1) {
					if (selectedValue == 0) {
						if (valueDeletedClip)
							AudioSource.PlayClipAtPoint(valueDeletedClip, Camera.main.transform.position, GameConfig.soundsVolume);
						
						colorWheel.CurrentCell.IntValue = selectedValue;
						NewEntry();
					} else if( sudoku.MatchRulesOfCell(selectedValue, colorWheel.CurrentCell) ) {
						if (valueEnteredClip)
							AudioSource.PlayClipAtPoint(valueEnteredClip, Camera.main.transform.position, GameConfig.soundsVolume);
						colorWheel.CurrentCell.IntValue = selectedValue;
						NewEntry();
					} else {
						if (valueDeniedClip)
							AudioSource.PlayClipAtPoint(valueDeniedClip, Camera.main.transform.position, GameConfig.soundsVolume);
					}
				}
			}
			
			if (markerWheel.isDown) {
				// Releasing the marker wheel always ends the marker selection, even with no cell
				// or no choice.
				secondPush = false;
				if (markerWheel.CurrentCell != null) {
					int selectedMarker = markerWheel.SelectedInteger;
					if (selectedMarker != -1) {
						if (selectedMarker == 0) {
							markerWheel.CurrentCell.HideMarkers();						
						} else {
							markerWheel.CurrentCell.EnableMarkerOf(selectedMarker);
						}
						NewEntry();
					}
				}
			}
			
			// Both wheels are reset after either is released, so the next click starts from a
			// clean state.
			if (colorWheel.isDown || markerWheel.isDown) {
				colorWheel.RestartState();
				markerWheel.RestartState();
			}
			
			
		}
	}         
    
	void OnGUI() {
		
		maxwidth = Screen.width;
		maxheight = Screen.height;
		bool handheld = Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android;
		// On narrow screens or handhelds, the GUI is scaled uniformly by Screen.width/widthLimit
		// and laid out in a virtual space widthLimit wide: with widthLimit 1024 on a 512x384
		// screen the scale is 0.5, maxwidth 1024 and maxheight 768.
		if (Screen.width<GUISettingss.widthLimit || handheld)
		{
			GUI.matrix= Matrix4x4.TRS( Vector3.zero, Quaternion.AngleAxis(0,Vector3.up), new Vector3(1f*Screen.width/GUISettingss.widthLimit,1f*Screen.width/GUISettingss.widthLimit,1));
			maxwidth = GUISettingss.widthLimit;
			maxheight = GUISettingss.widthLimit * Screen.height / Screen.width;
			
		}
		
		
		// With maxwidth 1024, unitsize is 1024*0.75/5120 = 0.15.
		float unitsize = maxwidth*0.75f/5120.0f;
		gameOver.transform.localScale = new Vector3(unitsize,unitsize,unitsize);
		

		if (isGameStarted || isGameEnded) {
			if (GameConfig.showTimer)			
				GUI.Label(new Rect(maxwidth/2-55,maxheight-40,200,40), Helpers.Texts.FormatTime(timeTaken), sevenSeg);
		}
		
		// isGameEnded is set by NewEntry. The flag keeps the sound, the game-over object and the
		// config changes from repeating every GUI call.
		if (isGameEnded && !endFlag)
		{
			endFlag = true;
			if (gameCompletedClip)
				AudioSource.PlayClipAtPoint(gameCompletedClip, Camera.main.transform.position, GameConfig.soundsVolume);	
			
			gameOver.active = true;
			GUISettingss.startNewGame = true;
			GameConfig.loadGame = false;
			// With manageSettings the next start loads any saved state, so the finished one goes.
			GameConfig.CurrentGameState = GameConfig.cSplit.ToString();
		}
		
	}
    
	////////////////////////////////////////////////////////////////////
    //
    //	Game Saves
    //
    ////////////////////////////////////////////////////////////////////

	IEnumerator LoadGameState(string loadState) {
			
		// set timer
		startTime = GUISettingss.savedTime;
		
		yield return null;

		// Fields are: time, cell count, then for each cell its value, its given flag (1 or 0) and
		// iGridSize marker flags. With size 9, each cell takes 11 fields, so cell c's value sits
		// at index 2 + 11c.
		string[] data = loadState.Split(GameConfig.cSplit);
		int i = 0;
		
		// The saved time is skipped; the timer comes from GUISettingss.savedTime.
		i++;
		// Convert.ToInt16 throws on a non-numeric field or one outside short range.
		int cellCount = System.Convert.ToInt16(data[i]);
		i++;
		int size = GameConfig.iGridSize;
		
		for (int c = 0; c < cellCount; c++) {
			// Cells needs at least cellCount entries, and each cell at least size markers.
			sudoku.Cells[c].IntValue = System.Convert.ToInt16(data[i]);
			i++;
			
			bool cellGiven;	
			if (System.Convert.ToInt16(data[i]) == 1)
			{
				cellGiven = true;	
			}
			else
			{
				cellGiven = false;	
			}
			sudoku.Cells[c].isGiven = cellGiven;			
			i++;
			
			for (int j = 0; j < size; j++) {
				bool markEnabled;		
				if (System.Convert.ToInt16(data[i]) == 1)
				{
					markEnabled = true;	
				}
				else
				{
					markEnabled = false;	
				}
				sudoku.Cells[c].Markers[j].transform.GetComponent<Renderer>().enabled = markEnabled;
				i++;
			}
		}		
	}
	
	/// <summary>
	/// Saves after every change, so the stored state follows each move. On completion, clearing
	/// isGameStarted stops both the timer and input in Update.
	/// </summary>
	private void NewEntry() {
		GameConfig.SaveGameState(timeTaken, sudoku.Cells);
				
		if (sudoku.GameCompleted()) {
			isGameStarted = false;
			isGameEnded = true;
		}		
	}
}
