// Plays the engine's part for the boot scene: builds its objects as the scene data would, with
// blank placeholders for the loading canvas and the avatars, and runs a few frames.
using System;
using Unity.Netcode;
using UnityEngine;
using UnityEngine.SceneManagement;

EngineHost.AddResource("Prefabs/Loading_Canvas", EngineHost.NewPrefab("Loading_Canvas"));
foreach (string avatar in new[] { "OldMan", "Woman" })
{
    GameObject prefab = EngineHost.NewPrefab(avatar);
    EngineHost.Set(prefab.AddComponent<AvatarName>(), "_name", avatar);
    EngineHost.AddResource("Avatars/" + avatar, prefab);
}

EngineHost.AddScene("Boot", () =>
{
    GameManager gameManager = new GameObject("GameManager").AddComponent<GameManager>();
    EngineHost.Set(gameManager, "_playerName", "Ann Lee");
    EngineHost.Set(gameManager, "_playerAvatarName", "Woman");
    new GameObject("SceneLoader").AddComponent<SceneLoader>();
    new GameObject("NetworkManager").AddComponent<NetworkManager>();
    new GameObject("Launcher").AddComponent<Launcher>();
});

SceneManager.LoadScene("Boot");
EngineHost.Frames(3);

GameObject loadingCanvas = GameObject.Find("Loading_Canvas(Clone)");
Console.WriteLine($"Active scene: {SceneManager.GetActiveScene().name}");
Console.WriteLine($"Network mode: {GameManager.Instance.CurrentNetworkMode}");
Console.WriteLine($"Player: {GameManager.Instance.PlayerName}, avatar {GameManager.Instance.PlayerAvatarName}");
Console.WriteLine($"Loading canvas shown: {loadingCanvas != null && loadingCanvas.activeSelf}");
