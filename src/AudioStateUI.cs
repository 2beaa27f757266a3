/*
 * Toggles the local microphone's mute with the M key and mirrors the state in a mic image color,
 * an icon and a label. Start waits frame by frame until the voice manager reports LoggedIn, then
 * applies the unmuted state. After that, Update flips the flag and SwitchState pushes it to the UI
 * and to the audio input devices.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class AudioStateUI : MonoBehaviour
{
	[SerializeField] private Image _micImage;
	[SerializeField] private Color _mutedColor = Color.white;
	[SerializeField] private Color _unmutedColor = Color.white;
	[SerializeField] private GameObject _stateIconGO;
	[SerializeField] private TMP_Text _stateText;
	[SerializeField] private string _muteText;
	[SerializeField] private string _unmuteText;
	private VivoxVoiceManager _vivoxVoiceManager;
    private bool _muted;

    private IEnumerator Start()
	{
		_vivoxVoiceManager = VivoxVoiceManager.Instance;
        while (_vivoxVoiceManager.LoginState != VivoxUnity.LoginState.LoggedIn)
		{
			yield return null;
		}
		// This reset runs after login, so it overrides any toggle made while the coroutine was
		// still waiting.
		_muted = false;
		SwitchState(_muted);
	}

	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.M) && !UiHelper.IsKeypressInUI())
		{
			_muted = !_muted;
			SwitchState(_muted);
		}
	}

	private void SwitchState(bool muted)
	{
		if (muted)
		{
			_micImage.color = _unmutedColor;
			_stateIconGO.SetActive(true);
			_stateText.text = _unmuteText;
			_vivoxVoiceManager.AudioInputDevices.Muted = true;
		}
		else
		{
			_micImage.color = _mutedColor;
			_stateIconGO.SetActive(false);
			_stateText.text = _muteText;
			_vivoxVoiceManager.AudioInputDevices.Muted = false;
		}
	}
}
