/*
 * Keeps the walk animation in step across the network. The owner checks its CharacterController
 * speed each frame and reports Idle or Walk to the server, which stores it in a NetworkVariable.
 * Every copy then sets the Animator's Walk bool from that shared value.
 */
using Unity.Netcode;
using Unity.Netcode.Components;
using UnityEngine;

public class PlayerAnimController : NetworkBehaviour
{
    #region Declarations

    [SerializeField] private CharacterController _characterController;
    [SerializeField] private NetworkAnimator _networkAnimator;
    /// <summary>
    /// A speed threshold in units per second, compared in squared form.
    /// </summary>
    [SerializeField] private float _maxPlayerIdleSpeed = 0.01f;

    private Animator _animator;
    private float _maxPlayerIdleSpeedSqr;
    private int _walkParamHash;
    private bool _ccSet = false;

    private NetworkVariable<PlayerState> _playerState = new NetworkVariable<PlayerState>();

    public enum PlayerState
    {
        Idle,
        Walk
    }
    #endregion

    private void Awake()
    {
        // Squared once so Update can compare it with sqrMagnitude without a square root; 0.01
        // becomes 0.0001.
        _maxPlayerIdleSpeedSqr = _maxPlayerIdleSpeed * _maxPlayerIdleSpeed;
        _walkParamHash = Animator.StringToHash("Walk");

        _characterController = this.GetRequiredComponent<CharacterController>();
        _networkAnimator = this.GetRequiredComponent<NetworkAnimator>();
        _animator = this.GetRequiredComponent<Animator>();

        if (_networkAnimator != null)
            _networkAnimator.Animator = _animator;
    }

    private void Update()
    {
        // While the object has a parent, the lookup is repeated so a controller placed above it is
        // found.
        if (_ccSet == false && transform.parent != null)
        {
            _characterController = this.GetRequiredComponent<CharacterController>();
        }
        
        // Only the owner reports state, and it sends the RPC every frame, even when the state has
        // not changed.
        if (IsOwner == true && _characterController != null)
        {
            if (_characterController.velocity.sqrMagnitude > _maxPlayerIdleSpeedSqr)
            {
                UpdatePlayerStateServerRpc(PlayerState.Walk);
            }
            else
            {
                UpdatePlayerStateServerRpc(PlayerState.Idle);
            }
        }

        // Reads the replicated value, so remote copies follow the owner's state once the server
        // sets it.
        if (_playerState.Value == PlayerState.Idle)
            _animator.SetBool(_walkParamHash, false);
        else
        if (_playerState.Value == PlayerState.Walk)
            _animator.SetBool(_walkParamHash, true);
    }

    /// <summary>
    /// Runs on the server; with the default settings only the owner may call it.
    /// </summary>
    [ServerRpc]
    private void UpdatePlayerStateServerRpc(PlayerState playerState)
    {
        _playerState.Value = playerState;
    }

    /// <summary>
    /// Searches this object first, then its children, then its parents, and returns null if none
    /// has a T.
    /// </summary>
    private T GetRequiredComponent<T>() where T : Object
    {
        TryGetComponent(out T component);

        if (component == null)
            component = GetComponentInChildren<T>();

        if (component == null)
            component = GetComponentInParent<T>();

        return component;
    }
}
