using UnityEngine;
using VivoxUnity;

/// <summary>
/// Sends the position of PositionalGameObject to the participant's positional channel each frame.
/// </summary>
public class PositionalVoice : MonoBehaviour
{
    public GameObject PositionalGameObject { get; set; }

    public IParticipant Participant { get; set; }

    private void Update()
    {
        if (PositionalGameObject == null || Participant == null)
        {
            return;
        }

        Transform target = PositionalGameObject.transform;
        Participant.ParentChannelSession.Set3DPosition(target.position, target.position, target.forward, target.up);
    }
}
