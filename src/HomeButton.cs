/*
 * A positioned button whose only action is dispatching OnHomeButtonPressed to its listeners.
 */
using UnityEngine;

public class HomeButton : PositionedButton
{
	protected override void ButtonAction()
	{
		DispatchMessage("OnHomeButtonPressed", this);
	}
}
