using UnityEngine;
using Vuforia;

public class CanvasHelpController : MonoBehaviour,BackHandle {
    public GameObject canvasScanOver;

	// Use this for initialization
	void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {


	}


    /// <summary>
    /// Returns to the scan-over screen and records it as the current scene.
    /// </summary>
    public void OnPressBack() {
        this.gameObject.SetActive(false);
        canvasScanOver.SetActive(true);
        ArSceneController.SetCurrentScene(canvasScanOver);
    }

}
