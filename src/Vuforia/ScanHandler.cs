/*
 * Shows a model loaded from Resources on an image target and keeps it visible when tracking drops.
 * Start registers this object as the trackable's handler and subscribes to the snap controller's
 * camera-flip event; OnDestroy unsubscribes. A found status loads the model once, parents it to
 * the target and turns it by camera direction, while a lost status moves it under arCamera. After
 * a flip, OnCameraFlip re-poses it from FlipType.typei, which CanvasSnapController sets before
 * raising that event.
 */
using UnityEngine;

namespace Vuforia
{
	public class ScanHandler : MonoBehaviour,ITrackableEventHandler
	{
		public CanvasSnapController canvasSnap;
		public string konglong_name;
		private GameObject konglong;
		private static GameObject konglong_last;
		public Vector3 resetPosition;
		public Vector3 resetPositionFlip;
		public Transform arCamera;
		public Transform ar;

		private TrackableBehaviour mTrackableBehaviour;

		public delegate void DelegateOnFound(string objname);
		public delegate void DelegateOnLost(string objname);

		public event DelegateOnFound eventOnFound;
		public event DelegateOnLost eventOnLost;

		private void Start()
		{
			mTrackableBehaviour = GetComponent<TrackableBehaviour>();
			if (mTrackableBehaviour)
			{
				mTrackableBehaviour.RegisterTrackableEventHandler(this);
			}
			canvasSnap.eventCameraFlip += OnCameraFlip;

		}

		private void OnDestroy()
		{
			canvasSnap.eventCameraFlip -= OnCameraFlip;
		}
		/// <summary>
		/// Destroying and nulling the model lets LoadKongLong instantiate a fresh copy on the next
		/// found status.
		/// </summary>
		public void ReleasKonglong(){
			if(konglong != null){
				konglong.SetActive(false);
				GameObject.DestroyObject(konglong);
				konglong = null;
			}
		}

		public void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus,TrackableBehaviour.Status newStatus)
		{
			Debug.Log ("OnTrackableStateChangedxx" + newStatus);

			// Detected, tracked and extended-tracked count as found; every other status, including
			// any not named here, is handled as lost.
			if (newStatus == TrackableBehaviour.Status.DETECTED ||
			    newStatus == TrackableBehaviour.Status.TRACKED ||
			    newStatus == TrackableBehaviour.Status.EXTENDED_TRACKED)
			{
				OnTrackingFound();
			}
			else
			{
				OnTrackingLost();
			}
		}

		public void PlayLoud(){
			PlayAnim ("loud");
		}

		public void StopLoudAudio(){
			if (konglong != null) {
				var c = konglong.GetComponent<AnimationEventHandler>();
				if(c != null){
					c.player.Stop();
				}
			}
		}

		public void PlayWalk(){
			PlayAnim ("walk");
		}

		/// <summary>
		/// Looks for the Animator on the model root first, then its children; without one only the
		/// trigger is skipped, and the loud trigger still calls Play on the AnimationEventHandler's
		/// player when that component exists.
		/// </summary>
		private void PlayAnim(string animName){
			if (konglong != null) {
				var con = konglong.GetComponent<Animator>();
				if(con == null){
					con = konglong.GetComponentInChildren<Animator>();
				}

				if(con != null){
					con.SetTrigger(animName);
				}

				if(animName == "loud"){
					var c = konglong.GetComponent<AnimationEventHandler>();
					if(c != null){
						c.player.Play();
					}
				}
			}
		}

		private void LoadKongLong(){
			// Instantiates only when no model is held, so repeated found statuses reuse the same
			// instance.
			if(konglong == null){
				var p = Resources.Load<GameObject>(konglong_name);
				konglong = GameObject.Instantiate<GameObject>(p);
			}
		}

		void OnCameraFlip(){
			if(ar != null){
				Debug.Log ("konglong:OnCameraFlip:" + arCamera.eulerAngles + " " + arCamera.up + " " + ar.eulerAngles);
			}
			Debug.Log ("konglong:OnCameraFlip" + FlipType.typei);
			if (konglong != null) {
				konglong.transform.localPosition = new Vector3 (0, 0, 0);
				konglong.transform.localScale = new Vector3 (1f, 1f, 1f);
				if (CameraDevice.Instance.GetCameraDirection () == CameraDevice.CameraDirection.CAMERA_BACK) {
					konglong.transform.localEulerAngles = new Vector3 (0, -30, 0);
		
				} else {
					// With the front camera, typei 1 and 2 give the same rotation and 0 adds a 180
					// degree roll about z; any other typei leaves the rotation as it was.
					if (FlipType.typei == 0) {
						konglong.transform.localEulerAngles = new Vector3 (0, -30, 180);
					} else if (FlipType.typei == 1) {
						konglong.transform.localEulerAngles = new Vector3 (0, 30, 0);
					} else if (FlipType.typei == 2) {
						konglong.transform.localEulerAngles = new Vector3 (0, 30, 0);
					}
				}

			}
		}
		private void OnTrackingFound()
		{
			Resources.UnloadUnusedAssets ();
			LoadKongLong();

			Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " found");

			konglong.SetActive (true);
			// Parenting to the target makes the model follow it; the zero local position puts it
			// at the target's origin.
			konglong.transform.SetParent (transform);
			konglong.transform.localPosition = new Vector3 (0, 0, 0);

			if (CameraDevice.Instance.GetCameraDirection () == CameraDevice.CameraDirection.CAMERA_BACK) {
				konglong.transform.localEulerAngles = new Vector3 (0, 150, 0);
				
			} else {
				konglong.transform.localEulerAngles = new Vector3 (0, 210, 0);
				
			}



			konglong.transform.localScale = new Vector3 (1f, 1f, 1f);

			if (eventOnFound != null) {
				eventOnFound(gameObject.name);
			}
		}
		
		private void OnTrackingLost()
		{
			Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " lost");

			if(konglong != null){
				// Under arCamera the model moves with the camera, so it stays in view while the
				// target is untracked; its rotation follows the same cases as OnCameraFlip.
				konglong.transform.SetParent(arCamera);
				konglong.transform.localPosition = new Vector3 (0, 0, 0);
				
				if (CameraDevice.Instance.GetCameraDirection () == CameraDevice.CameraDirection.CAMERA_BACK) {
					konglong.transform.localEulerAngles = new Vector3 (0, -30, 0);
					
				} else {
					Debug.Log ("konglong:OnTrackingLost" + FlipType.typei);

					if (FlipType.typei == 0) {
						konglong.transform.localEulerAngles = new Vector3 (0, -30, 180);
					} else if (FlipType.typei == 1) {
						konglong.transform.localEulerAngles = new Vector3 (0, 30, 0);
					} else if (FlipType.typei == 2) {
						konglong.transform.localEulerAngles = new Vector3 (0, 30, 0);
					}
					
				}
				konglong.transform.localScale = new Vector3 (1f, 1f, 1f);
				
				// eventOnLost is raised only when a model exists, whereas eventOnFound is raised
				// on every found status.
				if (eventOnLost != null) {
					eventOnLost (gameObject.name);
				}
			}
		}
		
	}
}
