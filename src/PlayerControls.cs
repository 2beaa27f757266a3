/*
 * A component holding a look sensitivity multiplier that starts at 1.
 */
using UnityEngine;

public class PlayerControls : MonoBehaviour
{
    public float LookSensitivity { get; set; } = 1f;
}
