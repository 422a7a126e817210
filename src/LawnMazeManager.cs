/*
 * Builds a grid maze of cells over a lawn and steers a lawn machine through it. Start picks a
 * random entrance in column 1, creates one cell for each grid position outside the invalid areas,
 * carves the maze with a stack-based walk that moves two cells at a time, and then counts the
 * cells that are not shown as the cells to mow. A touched cell becomes the farthest cell the
 * machine can reach in a straight line from its current cell. Each passed cell raises a counter,
 * and OnCompleted is sent once when the counter reaches completePercentage of that total.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class LawnMazeManager : DispatchingMonoBehaviour {
	public Transform mazeCellPrefab;
	/// <summary>
	/// Columns in x and rows in y; cell IDs are 1-based and run from (1,1) to mazeSize.
	/// </summary>
	public Vector2 mazeSize;
	public Transform startPosition;
	
	/// <summary>
	/// Inclusive rectangles of cell IDs that get no cell object; getListIndex assumes they do not
	/// overlap, because it subtracts once for each area while a cell is skipped only once.
	/// </summary>
	public LawnInvalidArea[] invalidAreas;
	/// <summary>
	/// Overwritten in Start by SetupEntrance.
	/// </summary>
	public Vector2 entranceID;
	
	/// <summary>
	/// The fraction of open cells that must be passed, compared in CheckFinished.
	/// </summary>
	public float completePercentage;
	
	/// <summary>
	/// Holds only valid cells, in row-major order; index it only through getListIndex.
	/// </summary>
	private List<LawnMazeCell> mMazeCellList;
	
	private Vector2 curCellID;
	private LawnMachine lawnMachine;
	
	private int passedCellCount;
	/// <summary>
	/// The number of cells not shown after carving; shown cells act as obstacles in
	/// GetCorrectTarget.
	/// </summary>
	private int totalPassCell;
	
	private bool isFinished;
	
	// Use this for initialization
	void Start () {
		// The machine must exist before the maze is built, because getCurCell and the touch
		// handlers use it.
		lawnMachine = UnityObjectHelper.FindObjectByType<LawnMachine>();
		lawnMachine.AddEventListener(this.gameObject);
		// The entrance must be set before GenerateMaze, which starts its walk there.
		SetupEntrance();
		GenerateMazeCells();
		GenerateMaze();
		// Counted after GenerateMaze, because carving decides which cells are shown.
		totalPassCell = GetTotalCellNum();
		isFinished = false;
		passedCellCount = 0;
	}
	
	// Update is called once per frame
	void Update () {
		
	}
		
	void OnTouchReleaseAnywhere()
	{
		// Releasing a touch anywhere stops the machine.
		lawnMachine.Stop();
	}
	
	public Vector3 getEntranceCellPosition()
	{
		LawnMazeCell entrance = mMazeCellList[getListIndex(entranceID)];
		return entrance.gameObject.transform.position;
	}
	
	public void SetupEntrance()
	{
		// The float overload is used here, so the floor usually gives 2 to mazeSize.y-1 and gives
		// mazeSize.y only on an exact hit; with 9 rows that is 2..8, and 9 only rarely.
		int randomY = Mathf.FloorToInt(UnityEngine.Random.Range(2,mazeSize.y));
		entranceID = new Vector2(1,randomY);
	}
	
	public void TouchCell(LawnMazeCell cell)
	{
		// Once the step is finished, touches no longer move the machine.
		if(isFinished)
			return;
		
		curCellID = cell.ID;
		
		// The touched cell is replaced by the reachable cell; the result is null when the machine
		// is on no cell or the touch is not in its row or column.
		cell = GetCorrectTarget(cell);
		if(cell != null)
		lawnMachine.SetTarget(cell.transform);
	}
	
	public void TouchBush(LawnMazeCell cell)
	{
		lawnMachine.SetTarget(null);
	}
	
	public void PassCell(LawnMazeCell cell)
	{
		passedCellCount++;
		CheckFinished();
	}
	
	private void CheckFinished()
	{
		// With 40 open cells and completePercentage 0.8, the step finishes on the 32nd pass.
		// Repeat passes of one cell also count. Passes after that do not report it again.
		if(!isFinished && passedCellCount>=totalPassCell*completePercentage)
		{
			isFinished = true;
			DispatchMessage("OnCompleted",this);
		}
	}
	
	private LawnMazeCell GetCorrectTarget(LawnMazeCell targetCell)
	{
		// Walks from the machine's cell toward the target one step at a time, checking each cell
		// up to but not including the target. The first shown cell stops the walk, and the cell
		// before it is returned. Example: machine at (3,5), touch at (3,9), (3,7) shown: the walk
		// checks rows 5, 6 and 7 and returns (3,6). Touching the current cell skips the loop and
		// returns that cell.
		LawnMazeCell cur = getCurCell();
		
		if(cur!=null)
		{
			//Vertical
			if(cur.ID.x == targetCell.ID.x)
			{
				// Gives +1 or -1 for the direction of the walk.
				float stepY = (targetCell.ID.y - cur.ID.y)/Mathf.Abs(targetCell.ID.y - cur.ID.y);			
				Vector2 cellID = cur.ID;
				
				while(cellID.y!=targetCell.ID.y)
				{
					if(mMazeCellList[getListIndex(cellID)].isShow)
					{
						return mMazeCellList[getListIndex(new Vector2(cellID.x,cellID.y-stepY))];
					}
					cellID.y+=stepY;
				}
				return mMazeCellList[getListIndex(cellID)];
			}
			//Horizontal
			else if(cur.ID.y == targetCell.ID.y)
			{
				float stepX = (targetCell.ID.x - cur.ID.x)/Mathf.Abs(targetCell.ID.x - cur.ID.x);			
				Vector2 cellID = cur.ID;
				
				while(cellID.x!=targetCell.ID.x)
				{
					if(mMazeCellList[getListIndex(cellID)].isShow)
					{
						return mMazeCellList[getListIndex(new Vector2(cellID.x-stepX,cellID.y))];
					}
					cellID.x+=stepX;
				}
				return mMazeCellList[getListIndex(cellID)];
			}
		}
		return null;		
	}
	
	public LawnMazeCell getCellAtPosition(Vector3 position)
	{
		// A linear scan with strict bounds on x and y: a point exactly on a cell edge matches no
		// cell, and the first match in list order wins.
		for(int i = 0;i<mMazeCellList.Count;i++)
		{
			LawnMazeCell cur = mMazeCellList[i];
			BoxCollider collider = cur.gameObject.GetComponent<BoxCollider>();
			Bounds bounds = collider.bounds;
			
			if(bounds.min.x < position.x && bounds.max.x > position.x
			&& bounds.min.y < position.y && bounds.max.y > position.y)
			{
				return cur;
			}
		}
		return null;
	}
	
	private LawnMazeCell getCurCell()
	{
		// The ray starts at z = -10 and points along +z through the machine's x and y, to hit the
		// cell under it.
		Vector3 rayStartPosition = new Vector3(lawnMachine.transform.position.x,lawnMachine.transform.position.y,-10);
		
		RaycastHit[] curCells = Physics.RaycastAll(rayStartPosition,Vector3.forward, float.MaxValue);
		
		for(int i = 0;i<curCells.Length;i++)
		
		{
			
			// The first hit that carries a LawnMazeCell is used.
			if(curCells[i].transform.GetComponent<LawnMazeCell>()!=null)
			{
				return curCells[i].transform.GetComponent<LawnMazeCell>();	
			}
		}
		return null;
	}
		
	private void GenerateMaze()
	{
		// A depth-first walk with a stack. The top cell is peeked; if it still has an unvisited
		// direction, the cell two steps that way is pushed when getNextCell returns one, otherwise
		// the top is popped. The loop ends only once hasUnvisitedDirection turns false for every
		// cell on the stack.
		LawnMazeCell firstVisitCell = mMazeCellList[getListIndex(entranceID)];		
		
		Stack<LawnMazeCell> cellToHandle = new Stack<LawnMazeCell>();
		cellToHandle.Push(firstVisitCell);
		
		while(cellToHandle.Count>0)
		{
			LawnMazeCell curCell = cellToHandle.Peek();
			if(curCell.hasUnvisitedDirection())
			{
				LawnMazeCell nextCell = getNextCell(curCell,curCell.pickNextDirection());
				if(nextCell!=null)
					cellToHandle.Push(nextCell);
			}
			else
			{
				cellToHandle.Pop();
			}
		}
		
	}	
	
	private void RandomProducePath()
	{
		// Each shown cell is set to not shown with a 20% chance, and each random value is logged.
		float percentage = 0.2f;
		for(int i = 0;i<mMazeCellList.Count;i++)
		{
			if(mMazeCellList[i].isShow)
			{
				float randomValue = UnityEngine.Random.Range(0,1f);
				Debug.Log(randomValue);
				if(randomValue<percentage)
				{
					mMazeCellList[i].Show(false);
				}
			}
		}
	}
	
	private LawnMazeCell getNextCell(LawnMazeCell curCell,CellDirection nextDirection)
	{
		// Looks at the wall cell one step away and the target two steps away. Example: cell (3,3)
		// going RIGHT uses wall (4,3) and target (5,3).
		LawnMazeCell nextCell;		
		LawnMazeCell nextWallCell = null;
		nextCell = null;
		
		switch(nextDirection)
		{
			case CellDirection.UP:
			nextWallCell = mMazeCellList[getListIndex(new Vector2(curCell.ID.x,curCell.ID.y-1))];
			if(nextWallCell.isDirectionValid(nextDirection))
				nextCell = mMazeCellList[getListIndex(new Vector2(curCell.ID.x,curCell.ID.y-2))];
			break;
			
			
			case CellDirection.DOWN:
			nextWallCell = mMazeCellList[getListIndex(new Vector2(curCell.ID.x,curCell.ID.y+1))];
			if(nextWallCell.isDirectionValid(nextDirection))	
			nextCell = mMazeCellList[getListIndex(new Vector2(curCell.ID.x,curCell.ID.y+2))];
			break;
			
			
			case CellDirection.LEFT:
			nextWallCell = mMazeCellList[getListIndex(new Vector2(curCell.ID.x-1,curCell.ID.y))];
			if(nextWallCell.isDirectionValid(nextDirection))	
				nextCell = mMazeCellList[getListIndex(new Vector2(curCell.ID.x-2,curCell.ID.y))];
			break;
			
			
			case CellDirection.RIGHT:
			nextWallCell = mMazeCellList[getListIndex(new Vector2(curCell.ID.x+1,curCell.ID.y))];
			if(nextWallCell.isDirectionValid(nextDirection))	
				nextCell = mMazeCellList[getListIndex(new Vector2(curCell.ID.x+2,curCell.ID.y))];
			break;
				
			
		}
		
		if(nextCell!=null)
		{
			// An unvisited target and its wall are both set to not shown, which carves the
			// passage; a target with the same ID as the first list cell is shown instead.
			if(!nextCell.IsVisited())
			{
				if(nextCell.ID == mMazeCellList[0].ID)
					nextCell.Show(true);
				else if(nextCell.ID == mMazeCellList[0].ID)
					nextCell.Show(true);
				else
				{
					nextWallCell.Show(false);
					nextCell.Show(false);
				}
				nextCell.SetVisit();
			}
			// The wall is marked visited even when the target was visited already.
			nextWallCell.SetVisit();
		}
		else if(nextWallCell!=null)
		{
			// When the wall blocks that direction, the wall cell gets a random shown state
			// instead.
			RandomSetEdgeCell(nextWallCell);
		}
		return nextCell;
	}
	
		
	/// <summary>
	/// Maps a 1-based cell ID to its list index, subtracting the cells skipped by rectangular
	/// invalid areas in earlier rows and to its left in its own row. Example: 5 columns, one area
	/// x 2..3, y 2..3; cell (1,4) gives 15 - 2*2 = 11, and cell (4,3) gives 13 - 2 - 2 = 9.
	/// </summary>
	private int getListIndex(Vector2 cellID)
	{
		float index = (cellID.y-1)*mazeSize.x + (cellID.x-1);
		
		for(int i = 0;i<invalidAreas.Length;i++)
		{
			if(cellID.y > invalidAreas[i].endCellId.y)
			{
				index -= (invalidAreas[i].endCellId.y-invalidAreas[i].startCellId.y+1) * (invalidAreas[i].endCellId.x - invalidAreas[i].startCellId.x + 1);
			}
			else if(cellID.y>=invalidAreas[i].startCellId.y)
			{
				index -= (cellID.y - invalidAreas[i].startCellId.y) * (invalidAreas[i].endCellId.x - invalidAreas[i].startCellId.x + 1);
				if(cellID.x > invalidAreas[i].endCellId.x)
					index -= invalidAreas[i].endCellId.x - invalidAreas[i].startCellId.x + 1;
			}
			
		}
		
		// IDs are whole numbers, so the cast drops no fraction.
		return (int)index;
	}
		
	private LawnMazeCell getNextUnvisitedCell()
	{
		// Returns the first unvisited cell in list order, or null.
		for(int i = 0;i<mMazeCellList.Count;i++)
		{
			if(!mMazeCellList[i].IsVisited())
			return mMazeCellList[i];
		}
		return null;
	}
	
	private void RandomSetEdgeCell(LawnMazeCell cell)
	{
		float randomValue = UnityEngine.Random.Range(0,1f);
		// The first list cell is always shown; any other cell is shown or hidden with even odds,
		// and it is marked visited either way.
		if(cell.ID == mMazeCellList[0].ID)
		cell.Show(true);
		else if(randomValue<0.5f)
			cell.Show(false);
		else 
			cell.Show(true);
		
		cell.SetVisit();
	}
	
	private void GenerateMazeCells()
	{
		mMazeCellList = new List<LawnMazeCell>();
		// The size comes from the prefab collider's local size, so the prefab's scale is not
		// included.
		float width = mazeCellPrefab.gameObject.GetComponent<BoxCollider>().size.x;
		float height = mazeCellPrefab.gameObject.GetComponent<BoxCollider>().size.y;

		// Rows are the outer loop, so the list is row-major, which getListIndex depends on.
		for(int y = 0;y<mazeSize.y;y++)
		{
			for(int x = 0;x<mazeSize.x;x++)
			{
				Vector2 cellID = new Vector2(x+1,y+1);
				if(IsValidCell(cellID))
				{
					LawnMazeCell newCell = GenerateACell(cellID,width,height);
					newCell.AddEventListener(this.gameObject);
					mMazeCellList.Add(newCell);
				}
			}
		}
		
		// Directions are set only once every cell exists.
		UpdateCellValidDirectons();
	}
	
	private bool IsValidCell(Vector2 cellID)
	{
		for(int i = 0;i<invalidAreas.Length;i++)
		{
			// The area bounds are inclusive on both ends.
			if(cellID.x >= invalidAreas[i].startCellId.x && cellID.x <= invalidAreas[i].endCellId.x
			&& cellID.y >= invalidAreas[i].startCellId.y && cellID.y <= invalidAreas[i].endCellId.y)
			{
				return false;
			}
		}
		
		return true;
	}
		
	private LawnMazeCell GenerateACell(Vector2 cellID, float width,float height)
	{
		Transform newTran = Instantiate(mazeCellPrefab) as Transform;
		newTran.parent = this.gameObject.transform;
		
		// startPosition is the top-left corner: x grows to the right and y goes down. Example:
		// with width 1, height 1 and start (0,0), cell (3,2) is centered at (2.5,-1.5).
		Vector3 newPosition = new Vector3(0,0,startPosition.position.z);
		newPosition.x = startPosition.position.x + (cellID.x-1) * width + width/2;
		newPosition.y = startPosition.position.y - ((cellID.y-1) * height + height/2);
		
		newTran.position = newPosition;
		
		LawnMazeCell result = newTran.gameObject.GetComponent<LawnMazeCell>();
		result.ID = cellID;
		return result;
	}
	
	private int GetTotalCellNum()
	{
		int num = 0;
		for(int i = 0;i<mMazeCellList.Count;i++)
		{
			// Counts the cells that are not shown, which are the ones the machine can mow.
			if(!mMazeCellList[i].isShow)
				num++;	
		}
		return num;
	}
	
	private void UpdateCellValidDirectons()
	{
		// Turns off each direction that would leave the grid or enter an invalid area. UP is also
		// turned off at (1,2), and LEFT at (2,1).
		for(int cellIndex = 0;cellIndex<mMazeCellList.Count;cellIndex++)
		{
			LawnMazeCell curCell = mMazeCellList[cellIndex];
			
			if(curCell.ID.y == 1)
			{
				curCell.SetDirection(CellDirection.UP,false);
			}
			
			if(curCell.ID.y == mazeSize.y)
			{
				curCell.SetDirection(CellDirection.DOWN,false);
			}
			
			if(curCell.ID.x == 1)
			{
				curCell.SetDirection(CellDirection.LEFT,false);
			}
			
			if(curCell.ID.x == mazeSize.x)
			{
				curCell.SetDirection(CellDirection.RIGHT,false);
			}
			
			if(curCell.ID.x==1&&curCell.ID.y==2)
			{
				curCell.SetDirection(CellDirection.UP,false);
			}
			else if(curCell.ID.x == 2 && curCell.ID.y==1)
			{
				curCell.SetDirection(CellDirection.LEFT,false);
			}
			
			for(int i = 0;i<invalidAreas.Length;i++)
			{
				// A cell just below an area's bottom row and inside its columns cannot go up; the
				// next three checks handle the other sides in the same way.
				if(curCell.ID.y-1 == invalidAreas[i].endCellId.y
				&& curCell.ID.x >= invalidAreas[i].startCellId.x && curCell.ID.x <= invalidAreas[i].endCellId.x)
				{
					curCell.SetDirection(CellDirection.UP, false);
				}
				
				if(curCell.ID.y+1 == invalidAreas[i].startCellId.y
				&& curCell.ID.x >= invalidAreas[i].startCellId.x && curCell.ID.x <= invalidAreas[i].endCellId.x)
				{
					curCell.SetDirection(CellDirection.DOWN, false);
				}
				
				if(curCell.ID.x-1 == invalidAreas[i].endCellId.x
				&& curCell.ID.y >= invalidAreas[i].startCellId.y && curCell.ID.y <= invalidAreas[i].endCellId.y)
				{
					curCell.SetDirection(CellDirection.LEFT, false);
				}
				
				if(curCell.ID.x+1 == invalidAreas[i].startCellId.x
				&& curCell.ID.y >= invalidAreas[i].startCellId.y && curCell.ID.y <= invalidAreas[i].endCellId.y)
				{
					curCell.SetDirection(CellDirection.RIGHT, false);
				}
				
			}
		}
		
	}
}
