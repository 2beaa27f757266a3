/*
 * Sets the object's world rotation to one fixed Euler angle every frame, overriding any rotation
 * inherited from parents.
 */
using UnityEngine;

public class AvatarShadow : MonoBehaviour
{
    [SerializeField] private Vector3 _targetRotation;
    
    private void Update()
    {
        transform.rotation = Quaternion.Euler(_targetRotation);
    }
}
