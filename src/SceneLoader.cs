/*
 * Switches between the character select, house exterior and house interior scenes, covering each
 * load with a persistent loading canvas. LoadScene shows the canvas and subscribes OnSceneLoaded,
 * which hides the canvas and unsubscribes once the scene has loaded. For the interior scene it
 * then starts the server or client according to GameManager's network mode and shows the canvas
 * again. The canvas stays up until something calls HideLoadingCanvasPublic.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class SceneLoader : Singleton<SceneLoader>
{
	[SerializeField] private string _charSelectSceneName = "Char_Select";
	[SerializeField] private string _houseExteriorSceneName = "House_Exterior";
	[SerializeField] private string _houseInteriorSceneName = "House_Interior";
	[SerializeField] private GameObject _loadingCanvas;

    private void Start() 
    {
        LoadLoadingCanvas();
    }

    public void LoadCharSelect() 
    {
        LoadScene(_charSelectSceneName);
    }

	public void LoadHouseExterior()
	{
		LoadScene(_houseExteriorSceneName);
	}

	public void LoadHouseInterior() 
	{
		LoadScene(_houseInteriorSceneName);
	}

	public void HideLoadingCanvasPublic()
	{
		HideLoadingCanvas();
	}

	private void LoadScene(string sceneName) 
    {
        ShowLoadingCanvas();

        SceneManager.LoadScene(sceneName);
    }

    private void ShowLoadingCanvas() 
    {
        SetLoadingCanvasState(true);

        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    private void HideLoadingCanvas()
	{
        SetLoadingCanvasState(false);

        SceneManager.sceneLoaded -= OnSceneLoaded;
    }

	private void SetLoadingCanvasState(bool show) 
    {
        // Recreates the canvas when the reference is empty or its object has been destroyed, since
        // Unity's null check covers both.
        if (_loadingCanvas == null)
        {
            LoadLoadingCanvas();
        }

        if (_loadingCanvas != null)
        {
            _loadingCanvas.SetActive(show);
        }
    }

    private void OnSceneLoaded(Scene scene, LoadSceneMode mode) 
    {
        HideLoadingCanvas();

        if (scene.name.Equals(_houseInteriorSceneName))
        {
			switch (GameManager.Instance.CurrentNetworkMode)
			{
				case GameManager.NetworkMode.Server:
                    Unity.Netcode.NetworkManager.Singleton.StartServer();
					break;
				case GameManager.NetworkMode.Client:
				// Any mode other than Server starts a client.
				default:
                    Unity.Netcode.NetworkManager.Singleton.StartClient();
                    break;
			}
			// This subscribes OnSceneLoaded again, so the next scene load hides the canvas even if
			// HideLoadingCanvasPublic was never called.
			ShowLoadingCanvas();
        }
    }

    private void LoadLoadingCanvas() 
    {
        if (_loadingCanvas != null)
	    { 
            return; 
        }

        // Loaded from a Resources prefab, kept across scene loads and started hidden.
        GameObject resource = Resources.Load<GameObject>("Prefabs/Loading_Canvas");
        _loadingCanvas = Instantiate(resource);
        DontDestroyOnLoad(_loadingCanvas);
        _loadingCanvas.SetActive(false);
    }
}
