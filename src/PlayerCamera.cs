/*
 * Lets other code make the Cinemachine virtual camera on this object follow a given transform.
 */
using Cinemachine;
using UnityEngine;

public class PlayerCamera : MonoBehaviour
{
    private CinemachineVirtualCamera _cinemachineVirtualCamera;

    private void Awake()
    {
        _cinemachineVirtualCamera = GetComponent<CinemachineVirtualCamera>();
    }

    public void FollowPlayer(Transform target)
    {
        _cinemachineVirtualCamera.Follow = target;
    }
}
