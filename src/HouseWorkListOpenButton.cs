/*
 * A positioned button that dispatches "OnWorkListOpenButtonPressed" when its action fires.
 */
using UnityEngine;

public class HouseWorkListOpenButton : PositionedButton
{
	protected override void ButtonAction()
	{
		DispatchMessage("OnWorkListOpenButtonPressed", this);
	}
}
