using UnityEngine;

public class AvatarAutoMove : MonoBehaviour
{
    /// <summary>
    /// Uses the first Animator on a child object, skipping any Animator on this object itself.
    /// </summary>
    public void Move(bool walk)
    {
        Animator _animator = null;
        Animator[] animators = GetComponentsInChildren<Animator>();
        foreach (Animator ani in animators) 
        {
            if (!ani.gameObject.Equals(gameObject)) 
            {
                _animator = ani;
                break;
            }
        }
        // Throws if no child Animator exists, since _animator is then still null.
        _animator.SetBool("Walk", walk);
    }
}
