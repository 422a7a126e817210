/*
 * A maze cell that is either a visible bush or open lawn. Touch moves dispatch TouchCell on open
 * cells and TouchBush on bushes. The first time the mower stays in contact with an open cell, the
 * cell dispatches PassCell. The visited flag and the direction flags serve maze building:
 * pickNextDirection randomly takes one open direction and clears it.
 */
using UnityEngine;

public class LawnMazeCell : DispatchingMonoBehaviour {

    public Vector2 ID;
    public bool isShow;
    public bool[] directions;
    public bool machinePassed;

    private bool isVisited;
    private ValidCellDirection mValidDirections;

    void Awake() {
        mValidDirections = new ValidCellDirection(true, true, true, true);
        isShow = true;
        // directions is the same array object as the struct's, so clearing an entry in
        // pickNextDirection also makes isDirectionValid return false for that direction.
        directions = mValidDirections.getDirections();
    }

	// Use this for initialization
	void Start () {
        machinePassed = false;
	}

    void OnCollisionStay(Collision collision)
    {
        //can't touch bush
        if(isShow){
            return;
        }
        if (collision.gameObject.GetComponentInChildren<LawnMachine>() != null && !machinePassed)
        {
            // machinePassed limits PassCell to a single dispatch, although OnCollisionStay fires
            // on every physics step.
            machinePassed = true;
            DispatchMessage("PassCell", this);
        }
    }

    void OnTouch(UnityInputDetectorTouch touch)
    {
    }

    void OnTouchMove(UnityInputDetectorTouch touch)
    {
        if (!isShow)
        {
            DispatchMessage("TouchCell", this);
        }
        else
        {
            DispatchMessage("TouchBush", this);
        }
    }

    public void SetVisit() {
        isVisited = true;
    }

    public bool IsVisited() {
        return isVisited;
    }

    public void SetDirection(CellDirection direction, bool isValid) {
        mValidDirections.SetDirection(direction, isValid);
        directions = mValidDirections.getDirections();
    }

    public bool hasUnvisitedDirection() {
        for (int i=0; i<directions.Length; i++) {
            if (directions[i]) {
                return true;
            }
        }

        return false;
    }

    public CellDirection pickNextDirection() {
        int validDirectionsCount = 0;
        for (int i = 0; i < directions.Length; i++) {
            if (directions[i] == true) {
                validDirectionsCount++;
            }
        }

        // The int Random.Range excludes its maximum. With flags [true,false,true,true] the count
        // is 3, and a pick of 1 selects index 2, which is cleared and returned. With no open
        // direction, the loop finds none and MAX is returned.
        int pickDirectionIndex = Mathf.FloorToInt(Random.Range(0, validDirectionsCount));

        int j = 0;
        for (int i = 0; i < directions.Length; i++) {
            if (directions[i] == true) {
                if (j == pickDirectionIndex) {
                    directions[i] = false;
                    return (CellDirection) i;
                }

                j++;
            }
        }

        return CellDirection.MAX;
    }

    public bool isDirectionValid(CellDirection direction) {
        return mValidDirections.isValid(direction);
    }

    public void Show(bool isShow) {
        this.isShow = isShow;
        // Hiding a cell also makes it passable for PassCell.
        GetComponentInChildren<MeshRenderer>().enabled = isShow;
    }
}

public struct ValidCellDirection {
    /// <summary>
    /// Sized by CellDirection.MAX and indexed by the enum; copies of the struct share this array.
    /// </summary>
    private bool[] isValidDirection;

    public ValidCellDirection(bool up, bool down, bool left, bool right) {
        isValidDirection = new bool[(int) CellDirection.MAX];
        isValidDirection[(int) CellDirection.UP] = up;
        isValidDirection[(int) CellDirection.DOWN] = down;
        isValidDirection[(int) CellDirection.LEFT] = left;
        isValidDirection[(int) CellDirection.RIGHT] = right;
    }

    public void SetDirection(CellDirection direction, bool isValid) {
        isValidDirection[(int) direction] = isValid;
    }

    public bool isValid(CellDirection direction) {
        return isValidDirection[(int)direction];
    }

    public bool[] getDirections() {
        return isValidDirection;
    }
}
