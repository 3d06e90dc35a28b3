using UnityEngine;

/// <summary>
/// A waypoint of an enemy path; distanation is the way an enemy walking to it faces: "down", "right", or else
/// the other side.
/// </summary>
public class targetPoint : MonoBehaviour
{
    public string distanation;
}
