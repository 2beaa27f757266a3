/*
 * Makes an object interactable by giving it a trigger sphere of InteractRadius on the
 * "Interactable" layer. When a collider carrying an Interactor enters or leaves that sphere, the
 * object registers or unregisters itself with that Interactor. The Interactor then shows the
 * prompt texts and fires OnInteract, which can target OpenUrl.
 */
using UnityEngine;
using UnityEngine.Events;

[RequireComponent(typeof(SphereCollider))]
public class Interactable : MonoBehaviour
{
    [SerializeField] protected float _interactRradius = 1.0f;
    [SerializeField] protected string _name;
    [SerializeField] protected string _description;
    [SerializeField] protected string _invokeActionName = "Open In Browser";
    [SerializeField] protected UnityEvent _onInteract;

    public float InteractRadius => _interactRradius;
    public string Name => _name;
    public string Description => _description;
    public string InvokeActionName => _invokeActionName;
    public UnityEvent OnInteract => _onInteract;

    /// <summary>
    /// A subclass that overrides Awake skips this setup unless it calls base.Awake.
    /// </summary>
    protected virtual void Awake()
    {
        SetUp();
    }

    /// <summary>
    /// Unity only raises trigger events when at least one of the two colliders has a Rigidbody.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if (!other.TryGetComponent(out Interactor interactor))
        {
            return;
        }
        
        interactor.AddInteractable(this);
    }

    private void OnTriggerExit(Collider other)
    {
        if (!other.TryGetComponent(out Interactor interactor))
        {
            return;
        }
        
        interactor.RemoveInteractable(this);
    }

    public void OpenUrl(string url)
    {
        // Blank URLs are ignored.
        if (string.IsNullOrWhiteSpace(url))
        {
            return;
        }

        Application.OpenURL(url);
    }

    private void SetUp()
    {
        gameObject.layer = LayerMask.NameToLayer("Interactable");
        SetCollider();
    }

    private void SetCollider()
    {
        var col = GetComponent<SphereCollider>();
        col.radius = _interactRradius;
        // As a trigger the sphere does not block movement. Interactor's raycast ignores triggers,
        // so aiming at the object needs a separate non-trigger collider on it.
        col.isTrigger = true;
    }
}
