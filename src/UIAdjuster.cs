using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sets the reference resolution of each listed canvas when the scene starts. Screens at least 1080
/// pixels tall use the display's current resolution, and smaller screens use 1920×1080.
/// </summary>
public class UIAdjuster : MonoBehaviour {

    public Canvas[] canvases;

	// Use this for initialization
	void Start () {
        foreach (Canvas a in canvases)
        {
            if(Screen.height >= 1080)
            {
                // This reads the monitor's resolution rather than the window's, so a windowed game
                // can get a larger reference size than its window. Each canvas needs a
                // CanvasScaler, or this line fails.
                a.GetComponent<CanvasScaler>().referenceResolution = new Vector2(Screen.currentResolution.width, Screen.currentResolution.height);
            }
            else
            {
                 a.GetComponent<CanvasScaler>().referenceResolution = new Vector2(1920, 1080);
            }
        }
    }
}
