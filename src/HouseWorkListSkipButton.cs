/*
 * Button that dispatches OnWorkListSkipButtonPressed with itself when it is pressed.
 */
using UnityEngine;

public class HouseWorkListSkipButton : PositionedButton
{
	protected override void ButtonAction()
	{
		DispatchMessage("OnWorkListSkipButtonPressed", this);
	}
}
