using UnityEngine;

/// <summary>
/// Class for the mission screen.
/// </summary>
public class MissionUI : MonoBehaviour
{
}
