/*
 * Handles the scan-over screen's buttons: back, help and snap each hide this canvas, show their
 * target canvas and register it with ArSceneController as the current screen, while the zjjt and
 * loud handlers do nothing.
 */
using UnityEngine;
using Vuforia;


public class ScanOverController : MonoBehaviour ,BackHandle{
    public GameObject canvasScanning;
    public GameObject canvasHelp;
    public GameObject canvasSnap;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}
    
    public void OnPressBack(){
        GoToScene(canvasScanning);
    }

    public void OnPressHelp(){
        GoToScene(canvasHelp);
    }

    public void OnPressZjjt() {

    }

    public void OnPressSnap() {
        GoToScene(canvasSnap);
    }

    public void OnPressLoud() {

    }

    private void GoToScene(GameObject scene)
    {
        this.gameObject.SetActive(false);
        scene.SetActive(true);
        ArSceneController.SetCurrentScene(scene);
    }
}
