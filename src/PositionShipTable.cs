/*
 * Maps a total ship count of 2 to 7 to the maximum number of ships in the front and middle lines;
 * any other count leaves both limits at 0. For example, with 5 ships both limits are 2, so
 * CanPutOnFront(1) is true and CanPutOnFront(2) is false.
 */
using UnityEngine;

public class PositionShipTable 
{
	public int maximumFrontLineNumberOfShips;
	public int maximumMiddleLineNumberOfShips;

	public PositionShipTable(int totalSelectionShipNumber)
	{
		switch (totalSelectionShipNumber) {
			case 2:
				maximumFrontLineNumberOfShips = 1;
				maximumMiddleLineNumberOfShips = 0;
				break;
			case 3:
				maximumFrontLineNumberOfShips = 1;
				maximumMiddleLineNumberOfShips = 1;
				break;
			case 4:
				maximumFrontLineNumberOfShips = 2;
				maximumMiddleLineNumberOfShips = 1;
				break;
			case 5:
				maximumFrontLineNumberOfShips = 2;
				maximumMiddleLineNumberOfShips = 2;
				break;
			case 6:
				maximumFrontLineNumberOfShips = 3;
				maximumMiddleLineNumberOfShips = 2;
				break;
			case 7:
				maximumFrontLineNumberOfShips = 3;
				maximumMiddleLineNumberOfShips = 3;
				break;
		}
	}

	public bool CanPutOnMiddle(int middleCount) {
		return maximumMiddleLineNumberOfShips > middleCount;
	}

	public bool CanPutOnFront(int frontCount) {
		return maximumFrontLineNumberOfShips > frontCount;
	}
	
}
