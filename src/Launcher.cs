/*
 * Starts the app at Awake and runs after default-order scripts because of
 * DefaultExecutionOrder(1). Awake takes the client path: client network mode, then character
 * selection. LaunchServer instead sets server mode, names the player "Host", records the "OldMan"
 * avatar by instantiating it and passing it to SetPlayerAvatar, and loads the house exterior.
 */
using UnityEngine;

[DefaultExecutionOrder(1)]
public class Launcher : Singleton<Launcher>
{
    [SerializeField] private int _targetFrameRate = 60;
    
    public override void Awake()
    {
        LaunchClient();
    }

    private void LaunchServer()
    {
        GameManager.Instance.SetNetworkMode(GameManager.NetworkMode.Server);
        GameManager.Instance.SetPlayerName("Host");
        GameObject playerAvatarGO = GameManager.Instance.InstantiateAvatar("OldMan");
        GameManager.Instance.SetPlayerAvatar(playerAvatarGO);
        SceneLoader.Instance.LoadHouseExterior();
    }

    private void LaunchClient()
    {
        GameManager.Instance.SetNetworkMode(GameManager.NetworkMode.Client);
        SceneLoader.Instance.LoadCharSelect();
    }
}
