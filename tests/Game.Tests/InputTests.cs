/*
 * Two input paths are driven through stepped frames: a tap on a positioned button that reaches a
 * listener added with AddEventListener, and a finger drag that moves a pillow's rigidbody.
 * HomeButtonListener counts the press messages it gets, so the test can tell a tap from a drag by
 * exact counts. Tap puts each touch event in its own frame by stepping after every one.
 */
using UnityEngine;
using Xunit;

// Stands for the house, which hears the home button.
public class HomeButtonListener : MonoBehaviour
{
	/// <summary>
	/// Goes up by one for each OnHomeButtonPressed message; the test compares it with exact counts.
	/// </summary>
	public int presses;
	void OnHomeButtonPressed(HomeButton button) { presses++; }
}

[Collection("Host")]
public class InputTests
{
	/// <summary>
	/// The finger lifts at the last move, or at the press point if there are no moves, so a drag
	/// that comes back ends on the button.
	/// </summary>
	static void Tap(Vector2 at, params Vector2[] movesBeforeRelease)
	{
		Host.TouchDown(at);
		Host.Step();
		foreach (Vector2 move in movesBeforeRelease) { Host.TouchMove(move); Host.Step(); }
		Host.TouchUp(movesBeforeRelease.Length > 0 ? movesBeforeRelease[movesBeforeRelease.Length - 1] : at);
		Host.Step();
	}

	[Fact]
	public void TapOnAPositionedButtonReachesItsHandlerButADragThatEndsOnItDoesNot()
	{
		Host.Reset();
		Camera camera = null;
		HomeButtonListener house = null;
		Transform button = null;
		Host.Build(() => {
			// The main camera at z -10 looking along +z: 76.8 pixels a unit on 1024 x 768.
			camera = Kit.MainCamera(new Vector3(0, 0, -10));
			var root = new GameObject("HomeButton");
			root.AddComponent<HomeButton>().overrideCamera = camera;
			button = new GameObject("Button").transform;
			button.parent = root.transform;
			button.gameObject.AddComponent<BoxCollider>();
			button.gameObject.AddComponent<UnityInputDetectorBehaviour>();
			Kit.ButtonSounds(root.transform);
			house = new GameObject("House").AddComponent<HomeButtonListener>();
			root.GetComponent<HomeButton>().AddEventListener(house.gameObject);
		});
		Host.Step();
		// Placed from the screen's left edge in Awake.
		Vector2 onButton = camera.WorldToScreenPoint(button.position);
		// The button's screen x must lie within 100 pixels of the left edge after one frame, so it
		// has been placed before the first tap.
		Assert.True(onButton.x > 0f && onButton.x < 100f);

		Tap(onButton);
		Assert.Equal(1, house.presses);

		// Off the button by more than the tap slop and back: a drag, not a press.
		Tap(onButton, onButton + new Vector2(0f, 150f), onButton);
		Assert.Equal(1, house.presses);
		// A tap far from the button must not count either.
		Tap(new Vector2(900f, 400f));
		Assert.Equal(1, house.presses);
	}

	[Fact]
	public void DraggedPillowFollowsTheFingerAndHearsDragStartAndEnd()
	{
		Host.Reset();
		Rigidbody pillow = null;
		Host.Build(() => {
			Kit.MainCamera(new Vector3(0, 0, -10));
			var pillowObject = new GameObject("Pillow");
			pillowObject.AddComponent<BoxCollider>();
			pillow = pillowObject.AddComponent<Rigidbody>();
			pillowObject.AddComponent<PhysicDrag3d>();
			pillowObject.AddComponent<MakeBedPillow>();
		});
		Vector2 centre = new Vector2(512f, 384f);
		Host.TouchDown(centre + new Vector2(10f, 10f));
		Host.Step();
		Assert.True(pillow.GetComponent<PhysicDrag3d>().IsDragging());
		Assert.False(pillow.useGravity);    // MakeBedPillow.OnDragStart
		Vector3 grabbed = pillow.position;

		// With 76.8 pixels a unit, 192 pixels right is 2.5 units in x and 76.8 pixels down is 1
		// unit in y, which the asserts below expect.
		Host.TouchMove(centre + new Vector2(10f + 192f, 10f - 76.8f));
		// The pillow is given 0.2 seconds to reach the finger before its position is checked.
		Host.Run(0.2f);
		Assert.Equal(grabbed.x + 2.5f, pillow.position.x, 2);
		Assert.Equal(grabbed.y - 1f, pillow.position.y, 2);

		Host.TouchUp(centre + new Vector2(202f, -66.8f));
		Host.Step();
		Assert.False(pillow.GetComponent<PhysicDrag3d>().IsDragging());
		Assert.True(pillow.useGravity);     // MakeBedPillow.OnDragEnd
		// On release the pillow must keep no velocity from the drag.
		Assert.Equal(Vector3.zero, pillow.velocity);
	}
}
