/*
 * Builds a ring of small touch cells around a cut-out centre, groups them into 12 areas, and gives
 * each area one big touch button whose outline is the Clipper union of its cells. Every cell
 * points at a master big button. For a game, buttons in use take over neighbouring unused areas,
 * or the whole field when only one is in use, and restoreButtonsAndRestoreSizeForMenu undoes this.
 * Pressing a cell schedules a highlight ripple over nearby cells with the same master, and these
 * tasks are drained in FixedUpdate. CustomStart must run first: it sets Instance and builds the
 * state the other methods read.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using ClipperLib;

public class MicroButtonManager : MonoBehaviour {

	public MicroButton MicroTouchButtonOriginal;
	public BigTouchButton bigTouchButtonOriginal;
	public GameObject MicroButtonsParent;
	public GameObject BigTouchButtonsParent;

	public int rowsPerButton = 4;
	public int columnsPerButton = 4;

	public bool useBlackBorder = true;
	public float shaveOffMarginAt480Height = 1.2f;
	public float shaveOffMarginAt1080Height = 1.1f;
	/// <summary>
	/// Cancels one unit of shaveOffMargin in takeItAll, so with a margin of 1.0 the full-field
	/// rectangle runs exactly from (0,0) to (100,60).
	/// </summary>
	private float addedPadding = 1.0f;

	private int rowsOverall;
	private int columnsOverall;
	private int rowHeight;
	private int columnWidth;

	MicroButton[,] microButtonsRC;
	/// <summary>
	/// Three lists per area a: index 3a holds the half touching area a−1, 3a+1 the half touching
	/// area a+1, and 3a+2 every cell of the area; 36 = 12 areas × 3.
	/// </summary>
	List<MicroButton>[] microButtonsInAreaLRF;
	List<MicroButton> microButtonsAll = new List<MicroButton>();

	private float shaveOffMargin;
	private List<BigTouchButton> bigButtons;

	private int jumpsPerPress = 3;
	float highlightingDelayBetweenMicroButtons = 0.05f;
	float highlightingTimer = 0f;
	/// <summary>
	/// Each queue is checked only at its head, so tasks must be added in start-time order;
	/// tryAddHighlightingTask keeps this order.
	/// </summary>
	List<LinkedList<MicroButtonHighlightingTask>> highlightingTasks;

	private static MicroButtonManager instance;
	public static MicroButtonManager Instance {
		get { return instance; }	
	}

	private bool preparedForMenu = true;
	public bool PreparedForMenu {
		get { return preparedForMenu; }	
	}

	private bool preparedForGame = false;
	public bool PreparedForGame {
		get { return preparedForGame; }	
	}

	private bool anyBigButtonInUse = false;

	public void CustomStart () {	
		instance = this;
		if(useBlackBorder) {
			shaveOffMargin = NoTochscreenBackground.LerpBlackBorderWithRegardToScreenHeight(shaveOffMarginAt480Height, shaveOffMarginAt1080Height);
		}
		else {
			shaveOffMargin = 1.0f;
		}

		// With the defaults this is a 12 × 20 grid with rowHeight = columnWidth = 20/4 = 5 units
		// (integer division), so each area is 20 units square and the field is 100 × 60.
		rowsOverall = rowsPerButton*3;
		columnsOverall = columnsPerButton*5;
		rowHeight = 20/rowsPerButton;
		columnWidth = 20/columnsPerButton;
		microButtonsRC = new MicroButton[rowsOverall,columnsOverall];
		microButtonsInAreaLRF = new List<MicroButton>[36];
		highlightingTasks = new List<LinkedList<MicroButtonHighlightingTask>>();
		for(int i=0; i<jumpsPerPress; i++) {
			highlightingTasks.Add(new LinkedList<MicroButtonHighlightingTask>());
		}

		for(int i=0; i<microButtonsInAreaLRF.Length; i++) {
			microButtonsInAreaLRF[i] = new List<MicroButton>();
		}
		
		// The cells and area lists must exist before buildBigButtons unions them and assigns each
		// cell its master.
		buildMicroButtons();	
		microButtonsAll[0].initializeFadingColors();	
		buildBigButtons();		
		initializeColors();
		resetPressedState();

		generateHighlighting();	

		for(int i=0; i<microButtonsAll.Count; i++) {
			microButtonsAll[i].initializeVariables();	
		}
		
		restoreButtonsAndRestoreSizeForMenu();
	}

	private void buildBigButtons() {
		bigButtons = new List<BigTouchButton>();

		// One button per area, alternating between two colours so that neighbouring areas differ,
		// including across the wrap from area 11 to area 0.
		for(int i=0; i<12; i++) {
			ColorContainer color;
			if(i%2==0) {
				color = new ColorContainer(new Color32(226,226,226,255), 44);
			}
			else {
				color = new ColorContainer(new Color32(255,255,255,255), 45);
			}

			GameObject buttonGO = GameObject.Instantiate(bigTouchButtonOriginal.gameObject) as GameObject;
			buttonGO.transform.parent = BigTouchButtonsParent.transform;
			buttonGO.transform.localPosition = bigTouchButtonOriginal.transform.localPosition;
			buttonGO.transform.localScale = bigTouchButtonOriginal.transform.localScale;
			BigTouchButton button = buttonGO.GetComponent<BigTouchButton>();
			button.setOriginalMeshAndColor(UnionOfAreaComplete(i),color);
			bigButtons.Add(button);

			for(int j=0; j<MicroButtonsForAreaComplete(i).Count; j++) {
				MicroButtonsForAreaComplete(i)[j].setMasterInput(button);
				MicroButtonsForAreaComplete(i)[j].stopHighlighting();
			}
		}
	}
	
	private List<Vector3> UnionOfAreaComplete(int areaID) {
		List<List<IntPoint>> clippersOfInterest = new List<List<IntPoint>>();
		List<MicroButton> buttons = MicroButtonsForAreaComplete(areaID);
		for(int i=0; i<buttons.Count; i++) {
			clippersOfInterest.Add(buttons[i].getPolygonWithWidthPlusTwo());
		}
	
		return UnionOfPolygonsWithShavedOffBorder(clippersOfInterest);
	}

	private List<Vector3> UnionOfPolygonsWithShavedOffBorder(List<List<IntPoint>> polygons) {
		Clipper clipper = new Clipper();
		clipper.AddPolygons(polygons, PolyType.ptClip);
		// The input list is also passed as the output, so after Execute it holds the union. Only
		// the first resulting polygon is used, so the cells are expected to form one connected
		// piece.
		clipper.Execute(ClipType.ctUnion, polygons, PolyFillType.pftNonZero, PolyFillType.pftNonZero);

		return shaveBorderOffPolygon(polygons[0]);
	}

	private void buildMicroButtons() {
		for (int row = 0 ; row < rowsOverall; row++) {
			for (int column = 0 ; column < columnsOverall; column++) {
				// Skips the central block (rows 4–7 and columns 4–15 by default), so those
				// microButtonsRC entries stay null.
				if(row >= rowsPerButton && row < rowsPerButton*2
				   && column >= columnsPerButton && column < columnsPerButton*4) {
					continue;	
				}

				GameObject microButtonGO = GameObject.Instantiate(MicroTouchButtonOriginal.gameObject) as GameObject;
				microButtonGO.transform.parent = MicroButtonsParent.transform;
				microButtonGO.transform.localPosition = MicroTouchButtonOriginal.transform.localPosition;
				microButtonGO.transform.localScale = MicroTouchButtonOriginal.transform.localScale;
				MicroButton microButton = microButtonGO.GetComponent<MicroButton>();	
				microButton.setGridPosition(row,column, rowHeight, columnWidth);
				microButton.setManager(this);
				microButtonsRC[row,column] = microButton;
				microButtonsAll.Add(microButton);

				// Areas are numbered around the ring, so index ±1 with wrap is always a neighbour.
				// Areas 0–4 lie in the last rowsPerButton rows, from low to high columns. Area 5
				// is the middle band on the high-column side. Areas 6–10 lie in the first rows,
				// from high to low columns. Area 11 is the middle band on the low-column side.
				if(row < rowsPerButton) {
					if(column < columnsPerButton) {
						microButtonsInAreaLRF[32].Add(microButton);
						// Corner blocks are split along a diagonal: row 0, column 3 joins the half
						// facing area 9, and row 3, column 0 joins the half facing area 11.
						if (row <= column) {
							microButtonsInAreaLRF[30].Add(microButton);
						}
						else {
							microButtonsInAreaLRF[31].Add(microButton);
						}
						continue;
					}
					if(column < columnsPerButton*2) {
						microButtonsInAreaLRF[29].Add(microButton);
						// Middle blocks are split at columnsPerButton×3/2 = 6: columns 4–5 join
						// list 28, the half facing area 10, and columns 6–7 join list 27.
						if (column < columnsPerButton*3/2) {
							microButtonsInAreaLRF[28].Add(microButton);
						}
						else {
							microButtonsInAreaLRF[27].Add(microButton);
						}
						continue;
					}
					if(column < columnsPerButton*3) {
						microButtonsInAreaLRF[26].Add(microButton);
						if (column < columnsPerButton*5/2) {
							microButtonsInAreaLRF[25].Add(microButton);
						}
						else {
							microButtonsInAreaLRF[24].Add(microButton);
						}
						continue;
					}
					if(column < columnsPerButton*4) {
						microButtonsInAreaLRF[23].Add(microButton);
						if (column < columnsPerButton*7/2) {
							microButtonsInAreaLRF[22].Add(microButton);
						}
						else {
							microButtonsInAreaLRF[21].Add(microButton);
						}
						continue;
					}
					if(column < columnsPerButton*5) {
						microButtonsInAreaLRF[20].Add(microButton);
						if(row > columnsOverall-column-1) {
							microButtonsInAreaLRF[18].Add(microButton);
						}
						else {
							microButtonsInAreaLRF[19].Add(microButton);
						}
						continue;
					}
					continue;
				}
				if(row < rowsPerButton*2) {
					// In the middle bands, column×2 < columnsOverall picks the low-column side
					// (area 11), and row×2 < rowsOverall splits each band at row 6 by default.
					if(column*2 < columnsOverall) {
						microButtonsInAreaLRF[35].Add(microButton);
						if(row*2 < rowsOverall) {
							microButtonsInAreaLRF[33].Add(microButton);
						}
						else {
							microButtonsInAreaLRF[34].Add(microButton);
						}
					}
					else {
						microButtonsInAreaLRF[17].Add(microButton);
						if(row*2 < rowsOverall) {
							microButtonsInAreaLRF[16].Add(microButton);
						}
						else {
							microButtonsInAreaLRF[15].Add(microButton);
						}
					}
					continue;
				}
				if(column < columnsPerButton) {
					microButtonsInAreaLRF[2].Add(microButton);
					if (rowsOverall-row-1 > column) {
						microButtonsInAreaLRF[0].Add(microButton);
					}
					else {
						microButtonsInAreaLRF[1].Add(microButton);
					}
					continue;
				}
				if(column < columnsPerButton*2) {
					microButtonsInAreaLRF[5].Add(microButton);
					if (column < columnsPerButton*3/2) {
						microButtonsInAreaLRF[3].Add(microButton);
					}
					else {
						microButtonsInAreaLRF[4].Add(microButton);
					}
					continue;
				}
				if(column < columnsPerButton*3) {
					microButtonsInAreaLRF[8].Add(microButton);
					if (column < columnsPerButton*5/2) {
						microButtonsInAreaLRF[6].Add(microButton);
					}
					else {
						microButtonsInAreaLRF[7].Add(microButton);
					}
					continue;
				}
				if(column < columnsPerButton*4) {
					microButtonsInAreaLRF[11].Add(microButton);
					if (column < columnsPerButton*7/2) {
						microButtonsInAreaLRF[9].Add(microButton);
					}
					else {
						microButtonsInAreaLRF[10].Add(microButton);
					}
					continue;
				}
				if(column < columnsPerButton*5) {
					microButtonsInAreaLRF[14].Add(microButton);
					if(rowsOverall-row <= columnsOverall-column) {
						microButtonsInAreaLRF[12].Add(microButton);
					}
					else {
						microButtonsInAreaLRF[13].Add(microButton);
					}
					continue;
				}
			}
		}
	}

	/// <summary>
	/// Gives the two halves of each area different colours, so each big button region shows two
	/// tones of cells.
	/// </summary>
	private void initializeColors() {
		for(int i=0; i<12; i++) {
			for(int j=0; j<microButtonsInAreaLRF[i*3].Count; j++) {
				microButtonsInAreaLRF[i*3][j].setColor(GlobalColors.RailColor);
			}
			for(int j=0; j<microButtonsInAreaLRF[i*3+1].Count; j++) {
				microButtonsInAreaLRF[i*3+1][j].setColor(GlobalColors.White);
			}
		}
	}

	private List<Vector3> shaveBorderOffPolygon(List<IntPoint> polygon) {
		List<Vector3> result = new List<Vector3>();
		for(int i=0; i <polygon.Count; i++) {

			float newX;
			float newY;

			IntPoint interseciton = polygon[i];

			// Each vertex moves by shaveOffMargin, and its remainder picks the direction. With
			// columnWidth 5 and margin 1.1, X = 21 (21 % 5 == 1) becomes 19.9, while X = −1 (C#
			// remainder −1) becomes 0.1.
			if(interseciton.X%columnWidth==1) {
				newX = interseciton.X-shaveOffMargin;
			}
			else {
				newX = interseciton.X+shaveOffMargin;
			}
			if(interseciton.Y%rowHeight==1) {
				newY = interseciton.Y-shaveOffMargin;
			}
			else {
				newY = interseciton.Y+shaveOffMargin;
			}

			result.Add(new Vector3(newX, newY));
		}

		return result;
	}

	private List<MicroButton> MicroButtonsForAreaLeft(int areaIndex) {
		return microButtonsInAreaLRF[(areaIndex*3)];
	}

	private List<MicroButton> MicroButtonsForAreaRight(int areaIndex) {
		return microButtonsInAreaLRF[(areaIndex*3)+1];
	}

	private List<MicroButton> MicroButtonsForAreaComplete(int areaIndex) {
		return microButtonsInAreaLRF[(areaIndex*3)+2];
	}

	private List<Vector3> intPointListToVector3List(List<IntPoint> inputList) {
		List<Vector3> result = new List<Vector3>();
		for(int i=0; i< inputList.Count; i++) {
			result.Add(new Vector3(inputList[i].X, inputList[i].Y));
		}
		
		return result;
	}

	public List<BigTouchButton> getTouchButtons() {
		return bigButtons;
	}

	public void generateHighlighting() {
		Vector2 playfielDBorderMarginAtCurrentResolution = 
			GlobalData.getPlayfieldBorderMarginAtCurrentResolution();
		for(int i=0; i<microButtonsAll.Count; i++) {
			microButtonsAll[i].initializeHighlightingColor();
			float xOuterBorderDistanceInGridColumns = 
				Mathf.Min(Mathf.Abs(columnsOverall -1 - microButtonsAll[i].GridX), 
				          microButtonsAll[i].GridX)+0.2f;
			float yOuterBorderDistanceInGridRows = 
				Mathf.Min(Mathf.Abs(rowsOverall-1 - microButtonsAll[i].GridY), 
				          microButtonsAll[i].GridY)+0.2f;

			float xOuterBorderRelDistance = 
				xOuterBorderDistanceInGridColumns*(1.0f/((float)columnsOverall));
			float yOuterBorderRelDistance = 
				yOuterBorderDistanceInGridRows*(1.0f/((float)rowsOverall));
			
			// Highlighting is disabled unless the cell is near the outer edge on at least one
			// axis. The cell's distance to the nearer edge, plus 0.2, divided by the grid size and
			// doubled, must stay below the border margin. With 20 columns, column 0 gives 0.02 and
			// column 9 gives 0.92.
			if(xOuterBorderRelDistance*2.0f >= playfielDBorderMarginAtCurrentResolution.x
			   && yOuterBorderRelDistance*2.0f >= playfielDBorderMarginAtCurrentResolution.y) {
				microButtonsAll[i].disableHighlighting();
			}
		}
	}

	/// <summary>
	/// Caches the flag read by anyBigButtonsInUse and highlightEverythingInitially, so call it
	/// again whenever button use changes.
	/// </summary>
	public void setupWhetherBigButtonsInUse() {
		anyBigButtonInUse = false;
		for(int i=0; i<bigButtons.Count; i++) {
			if(bigButtons[i].isInUseByPlayer()) {
				anyBigButtonInUse = true;
				break;
			}
		}
	}

	public void PrepareForGame() {
		generateBiggerButtons();	
		generateHighlighting();
	}

	/// <summary>
	/// Unused buttons are hidden and their areas go to the buttons in use. A single button gets the
	/// whole field; otherwise each button grows into the free areas toward its nearest used
	/// neighbours.
	/// </summary>
	private void generateBiggerButtons() {	
		int controllers = 0;
		for(int i=0; i<bigButtons.Count; i++) {
			if(bigButtons[i].isInUseByPlayer()) {
				controllers++;
			}
			else {
				bigButtons[i].disableGraphics();
			}
		}

		for(int i=0; i<bigButtons.Count; i++) {
			if(bigButtons[i].isInUseByPlayer()) {
				if(controllers == 1) {
					takeItAll(bigButtons[i],i);
				}
				else {
					growToBiggestPossibleSize(bigButtons[i],i);
				}
			}
		}

		preparedForGame = true;
		preparedForMenu = false;
	}

	/// <summary>
	/// Every cell is handed back to its own area's button, which undoes any growth. Re-enabling
	/// highlighting on all cells undoes what generateHighlighting disabled.
	/// </summary>
	public void restoreButtonsAndRestoreSizeForMenu() {		
		for(int i=0; i<bigButtons.Count; i++) {
			BigTouchButton bigButton = bigButtons[i];
			bigButton.setID(i);
			if(bigButtons[i].isInUseByPlayer()) {
				bigButton.restoreOriginalMeshAndColor();
			}
			else {
				bigButton.enableGraphics();
			}
			for(int j=0; j<MicroButtonsForAreaComplete(i).Count; j++) {
				MicroButtonsForAreaComplete(i)[j].setMasterInput(bigButton);
				MicroButtonsForAreaComplete(i)[j].stopHighlighting();
			}
		}

		for(int i=0; i<microButtonsAll.Count; i++) {
			microButtonsAll[i].enableHighlighting();
		}

		resetPressedState();

		preparedForMenu = true;
		preparedForGame = false;
	}

	public void resetPressedState() {
		for(int i=0; i<bigButtons.Count; i++) {
			// The returned flag is discarded; the call only clears it.
			bigButtons[i].getAndResetWasPressed();
		}
	}

	/// <summary>
	/// Steps around the ring until it meets a button in use; i is then the number of unused areas
	/// in between, and this button claims half of them. With buttons 2 and 6 in use, stepping right
	/// from 2 meets 6 at i = 3, giving 1.5. Adjacent used buttons give 0, and a lone button meets
	/// itself at i = 11.
	/// </summary>
	private float getAvaileableRange(int buttonIndex, bool rightDirection) {
		int index = buttonIndex;
		float numberOfButtons = 0;

		for(int i=0; i<bigButtons.Count; i++) {
			if(rightDirection) {
				index = getRightIndex(index);
			}
			else {
				index = getLeftIndex(index);
			}
			if(bigButtons[index].isInUseByPlayer()) {
				numberOfButtons = i;
				break;
			}
		}
		
		return numberOfButtons/2;
	}

	/// <summary>
	/// Steps one area around the ring; the left and right steps wrap 11 → 0 and 0 → 11.
	/// </summary>
	private int getRightIndex(int index) {
		if(index < bigButtons.Count-1) {
			return index+1;
		}

		return index-bigButtons.Count+1;
	}

	private int getLeftIndex(int index) {
		if(index > 0) {
			return index -1;
		}
		
		return index+bigButtons.Count-1;
	}

	private void growToBiggestPossibleSize(BigTouchButton bigTouchButton, int buttonIndex) {
		List<MicroButton> microButtonsOfInterest = new List<MicroButton>();
		float numberOfButtonsLeft = getAvaileableRange(buttonIndex, false);
		float numberOfButtonsRight = getAvaileableRange(buttonIndex, true);
		microButtonsOfInterest.AddRange(MicroButtonsForAreaComplete(buttonIndex));	
		int index = buttonIndex;

		int i=0;
		// Adds whole free areas for the integer part of the range, then the facing half of the
		// next area for a .5 remainder. With 1.5 to the right of button 2, this adds all of area 3
		// and the left half of area 4, while button 6 takes area 5 and the right half of area 4.
		for(; i<=numberOfButtonsLeft -1; i++) {
			index = getLeftIndex(index);
			microButtonsOfInterest.AddRange(MicroButtonsForAreaComplete(index));
		}
		if(i != numberOfButtonsLeft) {
			index = getLeftIndex(index);
			microButtonsOfInterest.AddRange(MicroButtonsForAreaRight(index));
		}

		index = buttonIndex;
		i=0;
		for(; i<=numberOfButtonsRight-1; i++) {
			index = getRightIndex(index);
			microButtonsOfInterest.AddRange(MicroButtonsForAreaComplete(index));
		}
		if(i != numberOfButtonsRight) {
			index = getRightIndex(index);
			microButtonsOfInterest.AddRange(MicroButtonsForAreaLeft(index));
		}


		List<List<IntPoint>> clippersOfInterest = new List<List<IntPoint>>();
		for(int j=0; j<microButtonsOfInterest.Count; j++) {
			clippersOfInterest.Add(microButtonsOfInterest[j].getPolygonWithWidthPlusTwo());
			microButtonsOfInterest[j].setMasterInput(bigTouchButton);
		}
		
		List<Vector3> unionVectors = UnionOfPolygonsWithShavedOffBorder(clippersOfInterest);
		
		bigTouchButton.setPointsForMeshAndColor(unionVectors, bigTouchButton.Color);
	}

	private void takeItAll(BigTouchButton bigTouchButton, int i) {
		for(int j=0; j<microButtonsAll.Count; j++) {
			microButtonsAll[j].setMasterInput(bigTouchButton);
		}

		List<Vector3> unionVectors = new List<Vector3>();
		// A fixed rectangle matching the default 100 × 60 field; it does not follow rowsPerButton
		// or columnsPerButton. With margin 1.1 and padding 1.0, the corners are (0.1,0.1) and
		// (99.9,59.9).
		unionVectors.Add(new Vector3(0+shaveOffMargin-addedPadding,0+shaveOffMargin-addedPadding));
		unionVectors.Add(new Vector3(100-shaveOffMargin+addedPadding,0+shaveOffMargin-addedPadding));
		unionVectors.Add(new Vector3(100-shaveOffMargin+addedPadding,60-shaveOffMargin+addedPadding));
		unionVectors.Add(new Vector3(0+shaveOffMargin-addedPadding,60-shaveOffMargin+addedPadding));

		bigTouchButton.setPointsForMeshAndColor(unionVectors, bigTouchButton.Color);
	}		

	void FixedUpdate () {
		advanceHighlighting();
	}

	private void advanceHighlighting() {
		// Runs from FixedUpdate, where Time.deltaTime returns the fixed timestep; this timer is
		// the clock for all task start times.
		highlightingTimer += Time.deltaTime;

		for(int i=0; i<highlightingTasks.Count; i++) {
			LinkedList<MicroButtonHighlightingTask> cachedLinkedList = highlightingTasks[i];

			while(cachedLinkedList.Count > 0 && cachedLinkedList.First.Value.SheduledStartTime <= highlightingTimer) {
				// In the menu, a cell without a master blocks its queue: the loop stops for this
				// tick and the task stays at the head.
				if(preparedForMenu && cachedLinkedList.First.Value.Button.BigButtonMaster == null) {
					break;
				}
				cachedLinkedList.First.Value.Button.startHighlighting(highlightingTimer);
				cachedLinkedList.RemoveFirst();
			}
		}

		for(int i=0; i<microButtonsAll.Count; i++) {
			microButtonsAll[i].updateHighlighting(highlightingTimer);
		}
	}

	public void addHighlightingTast(MicroButton button) {
		if(preparedForGame) {
			button.startHighlighting(highlightingTimer);
		}
		
		// Queues the four mirrored cells at each column offset i and row offset jumps, delayed
		// 0.05 s per step of the larger offset. Pressing row 9, column 2 queues row 11, column 0
		// at +0.1 s. When an offset is 0, the mirrored calls reach the same cell, so that cell is
		// queued more than once.
		for(int jumps = 0; jumps<jumpsPerPress; jumps++) {
			for(int i=0; i<jumpsPerPress; i++) {
				int maxRowColumnOffset = Mathf.Max(i, jumps);

				// In a game the pressed cell already started highlighting above, so tasks for the
				// cell itself are queued only in the menu.
				if(i == 0 && jumps == 0 && !preparedForMenu) {
					continue;
				}

				float startTime = highlightingTimer+highlightingDelayBetweenMicroButtons*maxRowColumnOffset;
				tryAddHighlightingTask(button.GridY +jumps, button.GridX +i, maxRowColumnOffset, startTime, button);
				tryAddHighlightingTask(button.GridY -jumps, button.GridX +i, maxRowColumnOffset, startTime, button);
				tryAddHighlightingTask(button.GridY +jumps, button.GridX -i, maxRowColumnOffset, startTime, button);
				tryAddHighlightingTask(button.GridY -jumps, button.GridX -i, maxRowColumnOffset, startTime, button);
			}
		}
	}

	private void tryAddHighlightingTask(int row, int column, int maxRowColumnOffset, float startTime, MicroButton button) {
		// Only cells with the same master as the pressed cell get tasks, so the ripple stays
		// inside one big button's region.
		if(isActiveMicroButtonInColumn(row, column) &&
		   microButtonsRC[row, column].BigButtonMaster == button.BigButtonMaster) {
			MicroButtonHighlightingTask task = new MicroButtonHighlightingTask(startTime, microButtonsRC[row, column]);
			// Offset-0 tasks start now and go to the front of queue 0. Other offsets go to the
			// back of queue offset−1, so queue 0 holds offsets 0 and 1, and queue 1 holds offset
			// 2.
			if(maxRowColumnOffset == 0) {
				highlightingTasks[0].AddFirst(task);
			}
			else {
				highlightingTasks[maxRowColumnOffset-1].AddLast(task);
			}
		}
	}

	private bool isActiveMicroButtonInColumn(int row, int column) {
		// Uses the same cut-out test as buildMicroButtons, so microButtonsRC is never read at a
		// null entry.
		return row >= 0 && column >= 0 && row < rowsOverall && column < columnsOverall &&
			!(row >= rowsPerButton && row < rowsPerButton*2 && column >= columnsPerButton && column < columnsPerButton*4);
	}

	public bool anyBigButtonsInUse() {
		return anyBigButtonInUse;
	}

	public void highlightEverythingInitially() {
		if(anyBigButtonsInUse()) {
			for(int i=0; i<microButtonsAll.Count; i++) {
				microButtonsAll[i].startHighlighting(highlightingTimer);
			}
		}
	}

	internal void stopHighlightingFor(BigTouchButton bigTouchButton) {
		for(int i=0; i<microButtonsAll.Count; i++) {
			microButtonsAll[i].stopHighlightingIfOwner(bigTouchButton);
		}
	}

	public void stopAllHighlighting() {
		for(int i=0; i<microButtonsAll.Count; i++) {
			microButtonsAll[i].stopHighlighting();
		}
	}
}
