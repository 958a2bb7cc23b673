/*
 * Shows the entry screen until a button press removes it and activates the AR scene held in
 * LoadingCtroller.arSe. Pressing Escape twice within two seconds quits the app.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnterScanController: MonoBehaviour{

	public GameObject arscene;

	private int index = 0;

    private float duration = 0f;

    public Tip tip;

	void Start () {
		
	}

	private void OnEnable()
	{
        index = 0;
        duration = 0;
	}

	void Update () {
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			// An index of 1 means a first press is waiting, and the two-second window below clears
			// it.
			if (index == 1)
			{
				OnPressExit();
			}
			else
			{
				index = 1;
                duration = 0;
				tip.ShowTip("再次点击返回键退出应用");
			}
		}

		if (index == 1)
		{
			duration += Time.deltaTime;
			if (duration > 2f)
			{
				index = 0;
				duration = 0;
			}
		}
	}
	public void OnPressButton(){
		this.gameObject.SetActive (false);
		Destroy (this.gameObject);
		LoadingCtroller.arSe.SetActive (true);
	}
	public void OnPressExit()
	{
		Application.Quit();
	}
	private void LoadNextScene(string sceneName)
	{
		Resources.UnloadUnusedAssets();
		GameObject obj = Resources.Load<GameObject>(sceneName);
		arscene = GameObject.Instantiate<GameObject>(obj);
		arscene.SetActive(true);
	}
}
