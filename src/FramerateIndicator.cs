using UnityEngine;

/// <summary>
/// On-screen frame rate readout for developers; HouseGameRecording hides it while recording.
/// </summary>
public class FramerateIndicator : MonoBehaviour
{
}
