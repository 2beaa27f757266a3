/*
 * Holds serialized pixel padding plus input, mouse position and delta fields, and defines no
 * methods.
 */
using StarterAssets;
using UnityEngine;

public class PlayerMouseInputEvents : MonoBehaviour
{
    [SerializeField] private int _paddingPixels = 5;
    private StarterAssetsInputs _input;
    private Vector2 _mousePos;
    private Vector2 _mouseDelta;
}
