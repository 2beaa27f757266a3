/*
 * Drives the house exterior timeline scene. On Awake it starts playback and spawns a local,
 * non-networked copy of the player's chosen avatar under the _player anchor. Space toggles between
 * playing and paused by setting the timeline root speed to 1 or 0, and it swaps the button label
 * to match. Keypad Enter hands off to the scene's HouseInternalSceneTransition to load the
 * interior.
 */
using TMPro;
using Unity.Netcode;
using UnityEngine;
using UnityEngine.Playables;

public class HouseExteriorTimelineUI : MonoBehaviour
{
    [SerializeField] private PlayableDirector _playableDirector;
    [SerializeField] private TMP_Text _actionNameText;
    [SerializeField] private Transform _player;

    private bool _isPlaying = true;

    private void Awake()
    {
        // Applies the playing state at once, so the label reads "Pause" from the start.
        _isPlaying = true;
        HandleIsPlaying();

        // Loads from "Avatars/" without the NetworkObjects folder. A blank or unknown avatar name
        // returns null, and then nothing is spawned.
        GameObject playerObj = GameManager.Instance.InstantiatePlayerAvatar();
        if (playerObj != null)
        {
            if (playerObj.TryGetComponent(out NetworkObject networkObject))
            {
                // Removes the NetworkObject component so the avatar acts as a plain scene object
                // here.
                Destroy(networkObject);
            }

            if (playerObj != null)
            {
                playerObj.transform.SetParent(_player);
                // Zeroing the local position puts the avatar exactly on the anchor.
                playerObj.transform.localPosition = Vector3.zero;
            }
        }
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            _isPlaying = !_isPlaying;
            HandleIsPlaying();
        }

        if (Input.GetKeyDown(KeyCode.KeypadEnter))
        {
            // Looked up on each press; nothing happens if the scene has no transition object.
            HouseInternalSceneTransition houseInternalSceneTransition =
                FindObjectOfType<HouseInternalSceneTransition>();
            if (houseInternalSceneTransition != null)
            {
                houseInternalSceneTransition.LoadHouseInteriorScene();
            }
        }
    }

    private void HandleIsPlaying()
    {
        if (_isPlaying)
        {
            // Speed 0 freezes the timeline at its current time rather than stopping it, so
            // resuming continues from the same point.
            _playableDirector.playableGraph.GetRootPlayable(0).SetSpeed(1);
            _actionNameText.text = "Pause";
        }
        else
        {
            _playableDirector.playableGraph.GetRootPlayable(0).SetSpeed(0);
            _actionNameText.text = "Resume";
        }
    }
}
