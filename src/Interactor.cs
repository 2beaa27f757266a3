/*
 * Chooses which interactable the player can use. Interactables add and remove themselves from the
 * in-range list through their trigger spheres. Each frame a ray from the screen centre picks a
 * target, which must also be in that list, and the InteractUI prompt is shown for it or hidden.
 * The Interact input fires the current target's OnInteract event, with a cooldown per target.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;

public class Interactor : MonoBehaviour
{
    /// <summary>
    /// Seconds before the same interactable can be invoked again.
    /// </summary>
    [SerializeField] private float _timeBetweenInvokes = 1f;
    [SerializeField] private LayerMask _interactableLayers;
    [SerializeField] private InteractUI _interactUI;

    private Camera _camera;
    /// <summary>
    /// Filled and emptied by Interactable trigger callbacks.
    /// </summary>
    private List<Interactable> _possibleInteractables = new();
    private Interactable _currentInteractable;
    private Interactable _prevInvokedInteractable;
    private float _prevInvokeTime;

    private void Awake()
    {
        _camera = Camera.main;
        _interactUI.Init();
        Reset();
    }

    private void Update()
    {
        if (_possibleInteractables.Count == 0)
        {
            Reset();
            return;
        }

        // Casts a ray through the viewport centre (0.5, 0.5) for up to 40 units, only against
        // _interactableLayers. It ignores triggers, so the interactables' own trigger spheres are
        // not hit.
        if (!Physics.Raycast(_camera.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0f)), out RaycastHit hitInfo,
                40f, _interactableLayers, QueryTriggerInteraction.Ignore))
        {
            Reset();
            return;
        }

        if (!hitInfo.collider.TryGetComponent(out Interactable interactable))
        {
            Reset();
            return;
        }

        // A target that is visible but outside trigger range counts as no target.
        if (!_possibleInteractables.Contains(interactable))
        {
            Reset();
            return;
        }

        // When the target is the same as last frame, the prompt is not rebuilt.
        if (_currentInteractable != null && interactable == _currentInteractable)
        {
            return;
        }

        string actionName = interactable.InvokeActionName;
        if (string.IsNullOrWhiteSpace(actionName))
        {
            actionName = "Interact";
        }

        _interactUI.SetData(interactable.Name, interactable.Description, actionName);
        _interactUI.Show();
        _currentInteractable = interactable;
    }

    /// <summary>
    /// Receives the Interact input as an InputValue. With a 1 second cooldown, an invoke at t = 5.0
    /// drops a second press on the same target at 5.4 but allows one at 6.0. A different target
    /// fires at once, and so does the same one after looking away, because Reset clears the last
    /// target.
    /// </summary>
    public void OnInteract(InputValue value)
    {
        // Prevent spamming
        if (_prevInvokedInteractable == _currentInteractable && Time.time < _prevInvokeTime + _timeBetweenInvokes)
        {
            return;
        }

        if (value.isPressed && _currentInteractable != null && _currentInteractable.OnInteract != null)
        {
            _currentInteractable.OnInteract.Invoke();
            _prevInvokedInteractable = _currentInteractable;
            _prevInvokeTime = Time.time;
        }
    }

    public void AddInteractable(Interactable interactable)
    {
        if (interactable == null)
        {
            return;
        }

        _possibleInteractables.Add(interactable);
    }

    public void RemoveInteractable(Interactable interactable)
    {
        if (interactable == null)
        {
            return;
        }

        _possibleInteractables.Remove(interactable);
    }

    private void Reset()
    {
        _currentInteractable = null;
        // Clearing the last invoked target lifts the cooldown once the target is lost.
        _prevInvokedInteractable = null;
        _interactUI.Hide();
    }
}
