/*
 * Shows a loading screen whose bar fills over durationLimit seconds, then hands over to the AR
 * prefab held in the static arSe. Start moves the Inspector reference into arSe. If none was set,
 * the prefab named arscene is loaded from Resources halfway through. At the end the loader
 * deactivates and destroys itself and activates arSe.
 */
using UnityEngine;
using UnityEngine.UI;
public class LoadingCtroller : MonoBehaviour {   //屏幕加载

	public Image image_bg_iPhone;
	public Image image_bg_iPad;
	public Image imageProgress;       //进度条
	public float durationLimit;    //设置加载时间
	public float durationNow = 0f;
	public GameObject arScene;
	public static GameObject arSe;    //ar预制体

	private int index = 0;

	private float duration = 0f;

	public Tip tip;

	private void Awake()
	{
		GL.Clear(false, true, Color.black);
	}
	void Start() {
		arSe = arScene;
		arScene = null;
		GL.Clear(false, true, Color.black);
		ShowBgImg(image_bg_iPhone, "textures/loading_bg_tormenex");
		ShowBgImg(image_bg_iPad, "textures/splash_ipad_tormenex");
		// An aspect ratio below 1.5 selects the iPad background: 4:3 gives 1.33, while 16:9 gives
		// 1.78 and keeps the iPhone image.
		if((float)Screen.width / Screen.height < 1.5f)
		{
			image_bg_iPad.gameObject.SetActive(true);
			image_bg_iPhone.gameObject.SetActive(false);
		}
	}
	private void ShowBgImg(Image image, string imgPath)   //调用加载进度条的图片
	{
		Texture2D texture2D = Resources.Load(imgPath) as Texture2D;
		image.sprite = Sprite.Create(texture2D, new Rect(0, 0, texture2D.width, texture2D.height), new Vector2(0.5f, 0.5f));
	}
	void Update () {
		GL.Clear(false, true, Color.black);
		if (durationNow < durationLimit) 
		{
			durationNow += Time.deltaTime;   //时间变量
		}
		if (durationNow > durationLimit) 
		{
			durationNow = durationLimit;
		}
		imageProgress.fillAmount = durationNow/durationLimit;   //进度
		// With a durationLimit of 4, the prefab is created at 2 seconds and shown at 4.
		if (arSe == null && durationNow >= durationLimit * 0.5f) 
		{
			arSe = Object.Instantiate (Resources.Load<Object> ("arscene")) as GameObject;
		}
		if (durationNow >= durationLimit) 
		{
			this.gameObject.SetActive (false);
			arSe.SetActive (true);
			Destroy (this.gameObject);
		}
		// Pressing Escape twice within two seconds quits, as on the entry screen.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (index == 1)
			{
				Application.Quit();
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
		
	private void LoadNextScene(string sceneName)    //调用首页
	{
		GameObject obj = Resources.Load<GameObject>(sceneName);
		arScene = GameObject.Instantiate<GameObject>(obj);
		arScene.SetActive(true);
	}
}
