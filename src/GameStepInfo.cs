using UnityEngine;

/// <summary>
/// Marks a minigame step for GameStepManager; camera is the camera that shows the step.
/// </summary>
public class GameStepInfo : MonoBehaviour
{
	public new Camera camera;
}
