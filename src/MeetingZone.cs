/*
 * Turns a trigger volume into a chat zone. When the local player's own networked object enters, it
 * asks PlayerChat to join a channel named after the zone, with the zone's own join and leave
 * messages. Leaving the volume or destroying the zone leaves that channel again, and other
 * players' objects entering are ignored.
 */
using UnityEngine;
using VivoxUnity;

public class MeetingZone : MonoBehaviour
{
    [SerializeField] private string _meetingZoneName;
    [SerializeField] private string _meetingZoneJoinedMsg;
    [SerializeField] private string _meetingZoneLeftMsg;
    
    [SerializeField] private PlayerChat _playerChat;

    [SerializeField] private int _audibleDistance = 2;
    [SerializeField] private int _conversationalDistance = 1;
    [SerializeField] private AudioFadeModel _audioFadeModel = AudioFadeModel.InverseByDistance;
    [SerializeField] private float _audioFadeIntensityByDist = 1.0f;

    private void Awake()
    {
        // Falls back to the first PlayerChat in the scene when none is assigned.
        if (_playerChat == null)
        {
            _playerChat = FindObjectOfType<PlayerChat>();
        }
    }

    private void Start()
    {
    }

    private void OnDestroy()
    {
        if (_playerChat != null)
        {
            // PlayerChat ignores names it has no record of, so this has no effect when the player
            // never entered.
            _playerChat.LeaveChannel(_meetingZoneName);
        }
    }
    
    private void OnTriggerEnter(Collider other)
    {
        if (!IsLocalPlayer(other))
        {
            return;
        }
        
        Channel3DProperties channel3DProperties = new (_audibleDistance, _conversationalDistance, _audioFadeIntensityByDist, _audioFadeModel);        
        // PlayerChat records the name in a dictionary, so a second enter without an exit in
        // between throws.
        _playerChat.JoinChannel(_meetingZoneName, _meetingZoneJoinedMsg, _meetingZoneLeftMsg);
    }

    private void OnTriggerExit(Collider other)
    {
        if (!IsLocalPlayer(other))
        {
            return;
        }
        
        _playerChat.LeaveChannel(_meetingZoneName);
    }

    private bool IsLocalPlayer(Collider other)
    {
        return IsLocalPlayer(other.gameObject);
    }

    /// <summary>
    /// True only for an object tagged "Player" whose NetworkObject belongs to this client's own
    /// player.
    /// </summary>
    private bool IsLocalPlayer(GameObject go)
    {
        if (!go.tag.Equals("Player"))
        {
            return false;
        }

        if (!go.TryGetComponent(out Unity.Netcode.NetworkObject networkObject))
        {
            return false;
        }

        return networkObject.IsLocalPlayer;
    }
}
