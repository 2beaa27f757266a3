/*
 * Exposes a read-only avatar name set in the Inspector; GameManager.SetPlayerAvatar copies it.
 */
using UnityEngine;

public class AvatarName : MonoBehaviour
{
    [SerializeField] private string _name;
    public string Name => _name;
}
