/*
 * Runs the snapshot screen: flipping between front and rear cameras, and leaving for the scan-over
 * or snap-over screens. A flip stops the camera and re-inits it the other way. Update then steps a
 * frame counter that restarts the camera. A few frames later the counter re-measures a tracked
 * point on screen, sets FlipType.typei from both readings and raises eventCameraFlip.
 */
using UnityEngine;
using Vuforia;
using UnityEngine.SceneManagement;



public class CanvasSnapController : MonoBehaviour ,BackHandle{
    public GameObject canvasScanOver;
    public GameObject canvasSnapOver;

	public Camera ccc;
	public Transform trans;

	/// <summary>
	/// Screen positions of trans seen through ccc: pos0 with the rear camera and pos1 with the
	/// front one; each keeps its last value until that direction is measured again.
	/// </summary>
	Vector3 pos0,pos1;
	public delegate void OnCameraFlip();
	public event OnCameraFlip eventCameraFlip;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		// Advances the camera restart after a flip by one step per frame.
		StepCameraFlip ();

	}

    public void OnPressBack() {
		// Leaving from the front camera first flips to rear; isBack makes StepCameraFlip change
		// screen only after the restart finishes.
		isBack = true;
		if(Vuforia.CameraDevice.Instance.GetCameraDirection() ==  Vuforia.CameraDevice.CameraDirection.CAMERA_FRONT){
			OnPressCameraFlip();
		}else{
			isBack = false;
			GoToScene(canvasScanOver);
		}
    }

	public void OnPressCameraFlip(){
		// Measures in the direction still active, before Stop, so the other direction's position
		// is filled in once the restart completes.
		PrintScreenPosition ();

		Vuforia.CameraDevice.Instance.Stop();
		if(Vuforia.CameraDevice.Instance.GetCameraDirection() == Vuforia.CameraDevice.CameraDirection.CAMERA_BACK){
			Vuforia.CameraDevice.Instance.Init(Vuforia.CameraDevice.CameraDirection.CAMERA_FRONT);
		}else{
			Vuforia.CameraDevice.Instance.Init(Vuforia.CameraDevice.CameraDirection.CAMERA_BACK);
		}

		inited = true;
	}

	private bool inited = false;
	private float timedd;
	int index = 0;

	private bool isBack = false;
	void LateUpdate(){

		if(inited){
		}
	}

	/// <summary>
	/// Counting calls from index 0, the camera is started on the third call and the flip completes
	/// on the fifth; because index++ still runs after the reset, index is left at 1, so a later
	/// flip reaches each step one call sooner.
	/// </summary>
	void StepCameraFlip(){
		
		if(inited){
			//第四桢
			if(index == 2){
				Vuforia.CameraDevice.Instance.Start();

			}else if(index == 4){
				index = 0;
				inited = false;
				PrintScreenPosition();
				ArSceneController.UpdateKongLongStatus ();

				if(eventCameraFlip != null){
					eventCameraFlip();
				}

				if(isBack == true){
					isBack = false;
					GoToScene(canvasScanOver);
				}
			}
			index ++;
		}
	}





    public void OnPressSnap() {
        GoToScene(canvasSnapOver);
    }

    private void GoToScene(GameObject scene)
    {
        this.gameObject.SetActive(false);
        scene.SetActive(true);
        ArSceneController.SetCurrentScene(scene);
    }

	private void PrintScreenPosition(){
		if(Vuforia.CameraDevice.Instance.GetCameraDirection() ==  Vuforia.CameraDevice.CameraDirection.CAMERA_FRONT){
			pos1 = ccc.WorldToScreenPoint(trans.position);
		}
		if(Vuforia.CameraDevice.Instance.GetCameraDirection() ==  Vuforia.CameraDevice.CameraDirection.CAMERA_BACK){
			pos0 = ccc.WorldToScreenPoint(trans.position);
		}
		
		// Example: pos0 (100,200) and pos1 (100.5,50) give dx 0.5 and dy 150, so typei becomes 0;
		// when no branch matches, typei keeps its previous value.
		if(Mathf.Abs(pos0.x - pos1.x) <= 1 && Mathf.Abs(pos0.y - pos1.y) > 10){
			FlipType.typei = 0;
		}else if(Mathf.Abs(pos0.y - pos1.y) <= 1 && Mathf.Abs(pos0.x - pos1.x) > 10){
			FlipType.typei = 1;
		}else if(Mathf.Abs(pos0.y - pos1.y) >= 10 && Mathf.Abs(pos0.x - pos1.x) > 10){
			FlipType.typei = 2;
		}
		
		Debug.Log("konglong:PrintScreenPosition + :" + Vuforia.CameraDevice.Instance.GetCameraDirection() + " " + pos0 + " " + pos1 + " " + FlipType.typei);
	}
}
