/*
 * Fades the attached Image's color back and forth between two colors every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnimateScale : MonoBehaviour
{
    [SerializeField] private float _timeInSeconds = 1f;
	[SerializeField] private Color _fromColor;
	[SerializeField] private Color _toColor;
	private Image _image;

    private void Awake() 
    {
        _image = GetComponent<Image>();
	}

    private void Update() 
    {
        // Lerp clamps values above 1, so with _timeInSeconds at 3 the color rests at _toColor
        // while the ping-pong value runs from 1 to 3.
        float pingPong = Mathf.PingPong(Time.time, _timeInSeconds);
		_image.color = Color.Lerp(_fromColor, _toColor, pingPong);
    }
}
