/*
 * Moves and scales its object in response to touch gestures from the scene's InputModule. OnEnable
 * subscribes the handlers and OnDisable removes them, so gestures act only while the component is
 * enabled. Drag direction depends on the global FlipType.typei and on ArSceneController.klStatus.
 * Pinches scale the object uniformly.
 */
using UnityEngine;

public class AnimationEventHandler : MonoBehaviour, IGesture{

	public AudioSource player;
	public InputModule inputModule;

	public Renderer render;

	void Start () {
		
	}

    void Update()
    {
        // While the renderer is hidden, this runs every frame and holds the object at its parent's
        // origin until it is seen again.
        if (!render.isVisible)
        {
            OnBecameInvisible();
        }
    }

    void OnEnable()
	{
		// The InputModule is looked up on the ArSceneController singleton's GameObject, replacing
		// any value assigned in the Inspector.
		inputModule = ArSceneController.Inst.gameObject.GetComponent<InputModule>();
		inputModule.doubleMove += OnDoubleMove;
		inputModule.singleMove += OnSingleMove;
		inputModule.doublePinch += OnDoublePinch;
	}
	// 对象取消的时候执行
	void OnDisable()
	{
		// Removing the same handlers that OnEnable added stops a disabled object from reacting to
		// gestures.
		inputModule = ArSceneController.Inst.gameObject.GetComponent<InputModule>();
		inputModule.doubleMove -= OnDoubleMove;
		inputModule.singleMove -= OnSingleMove;
		inputModule.doublePinch -= OnDoublePinch;
	}
	void OnLoud()
	{
	}

	public void OnSingleMove(Vector2 deltaMove)
	{
        // Only typei values 0, 1 and 2 move the object; any other value ignores the drag. FOUND
        // states change world position and LOST states change local position. For a delta of (0.1,
        // 0.2) in FRONT_FOUND, position gains (-0.1, 0.2, 0).
        if (FlipType.typei == 1)
        {
            switch (ArSceneController.klStatus)
            {
                case KONGLONG_STATUS.BACK_FOUND:
                    this.transform.position += new Vector3(deltaMove.x, deltaMove.y, 0);//试图模式 前后反
                    break;

                case KONGLONG_STATUS.BACK_LOST:
                    this.transform.localPosition += new Vector3(-deltaMove.x, deltaMove.y, 0);
                    break;

                case KONGLONG_STATUS.FRONT_FOUND:
                    this.transform.position += new Vector3(-deltaMove.x, deltaMove.y, 0);
                    break;

                case KONGLONG_STATUS.FRONT_LOST:

                    // Subtracting (-x, -y) is the same as adding (x, y).
                    this.transform.localPosition -= new Vector3(-deltaMove.x, -deltaMove.y, 0);
                    break;

            }
        }

        if (FlipType.typei == 0)
        {
            switch (ArSceneController.klStatus)
            {
                case KONGLONG_STATUS.BACK_FOUND:
                    this.transform.position += new Vector3(deltaMove.x, deltaMove.y, 0);//试图模式 前后反
                    break;

                case KONGLONG_STATUS.BACK_LOST:
                    this.transform.localPosition += new Vector3(-deltaMove.x, deltaMove.y, 0);
                    break;

                case KONGLONG_STATUS.FRONT_FOUND:
                    this.transform.position += new Vector3(-deltaMove.x, deltaMove.y, 0);
                    break;

                case KONGLONG_STATUS.FRONT_LOST:
                    this.transform.localPosition += new Vector3(-deltaMove.x, -deltaMove.y, 0);
                    break;
            }
        }

        if (FlipType.typei == 2)
        {
            switch (ArSceneController.klStatus)
            {
                case KONGLONG_STATUS.BACK_FOUND:
                    this.transform.position += new Vector3(deltaMove.x, deltaMove.y, 0);//试图模式 前后反
                    break;

                case KONGLONG_STATUS.BACK_LOST:
                    this.transform.localPosition += new Vector3(-deltaMove.x, deltaMove.y, 0);
                    break;

                case KONGLONG_STATUS.FRONT_FOUND:
                    this.transform.position += new Vector3(-deltaMove.x, deltaMove.y, 0);
                    break;

                case KONGLONG_STATUS.FRONT_LOST:
                    this.transform.localPosition += new Vector3(deltaMove.x, deltaMove.y, 0);
                    break;

            }
        }
    }
	public void OnDoubleMove (Vector2 deltaMove)
	{
	}
	public void OnDoublePinch(float deltaMove)
	{
		// The bounds are checked before the step, so one step can cross them: 2.95 + 0.1 gives
		// 3.05. After that, further growth is refused but shrinking still works.
		if (this.transform.localScale.x < 0.5f && deltaMove < 0) {
			return;
		}
		if (this.transform.localScale.x > 3f && deltaMove > 0) {
			return;
		}
		// A pinch of 0.02 adds 0.1 to each scale component.
		this.transform.localScale += new Vector3(deltaMove, deltaMove, deltaMove) * 5;//整体放大
	}
	void OnBecameInvisible()
	{
		this.transform.localPosition = Vector3.zero;
	}
}
