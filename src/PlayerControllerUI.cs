/*
 * Turns on-screen button presses into move and look vectors on a StarterAssetsInputs instance.
 * Each method takes a pressed flag: true sends a unit vector in one direction and false sends
 * zero, and look vectors are scaled by _rotationSpeed. The Input setter must run before any button
 * method, because _input starts null.
 */
using StarterAssets;
using UnityEngine;

public class PlayerControllerUI : MonoBehaviour
{
    [SerializeField] private float _rotationSpeed = 30;
    private StarterAssetsInputs _input;

    public StarterAssetsInputs Input
    {
        set 
        {
            _input = value;

            // Cursor settings change only for a non-null value, so passing null clears _input and
            // leaves them as they are.
            if (value != null) 
            {
                _input.cursorLocked = false;
                _input.cursorInputForLook = false;
                Cursor.visible = true;
            }
        }
    }

    private void Awake() 
    {
        // The component hides its own GameObject unless GameManager enables the accessibility
        // input.
        gameObject.SetActive(GameManager.Instance.ShowAccessibilityInput);
    }

    public void MoveLeft(bool move) 
    {
        // Each call replaces the whole move vector, so releasing one button zeroes movement even
        // while another is held.
        Vector2 dir = new Vector2(move ? -1 : 0, 0);
        _input.MoveInput(dir);
    }

    public void MoveRight(bool move)
    {
        Vector2 dir = new Vector2(move ? 1 : 0, 0);
        _input.MoveInput(dir);
    }

    public void MoveTop(bool move)
    {
        Vector2 dir = new Vector2(0, move ? 1 : 0);
        _input.MoveInput(dir);
    }

    public void MoveBottom(bool move)
    {
        Vector2 dir = new Vector2(0, move ? -1 : 0);
        _input.MoveInput(dir);
    }

    public void RotateLeft(bool rotate)
    {
        Vector2 dir = new Vector2(rotate ? -1 : 0, 0);
        // Example: RotateLeft(true) sends (-30, 0) with the default speed, and releasing sends (0,
        // 0).
        _input.LookInput(dir * _rotationSpeed);
    }

    public void RotateRight(bool rotate)
    {
        Vector2 dir = new Vector2(rotate ? 1 : 0, 0);
        _input.LookInput(dir * _rotationSpeed);
    }

    public void RotateTop(bool rotate)
    {
        // Top uses -1 on y for look, the opposite sign of MoveTop.
        Vector2 dir = new Vector2(0, rotate ? -1 : 0);
        _input.LookInput(dir * _rotationSpeed);
    }

    public void RotateBottom(bool rotate)
    {
        Vector2 dir = new Vector2(0, rotate ? 1 : 0);
        _input.LookInput(dir * _rotationSpeed);
    }
}
