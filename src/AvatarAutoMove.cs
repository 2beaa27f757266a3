using UnityEngine;

public class AvatarAutoMove : MonoBehaviour
{
    /// <summary>
    /// Uses the first Animator on a child object, skipping any Animator on this object itself.
    /// </summary>
    public void Move(bool walk)
    {
        Animator animator = null;
        Animator[] animators = GetComponentsInChildren<Animator>();
        foreach (Animator ani in animators) 
        {
            if (!ani.gameObject.Equals(gameObject)) 
            {
                animator = ani;
                break;
            }
        }
        // Throws if no child Animator exists, since animator is then still null.
        animator.SetBool("Walk", walk);
    }
}
