/*
 * Hides the command canvas, then asks SceneLoader to load the house interior scene.
 */
using UnityEngine;

public class HouseInternalSceneTransition : MonoBehaviour
{
    [SerializeField] private GameObject _commandCanvas;

    public void LoadHouseInteriorScene()
    {
        _commandCanvas.SetActive(false);
        SceneLoader.Instance.LoadHouseInterior();
    }
}
