/*
 * Applies gesture deltas to this object's transform and prints each one to a text label:
 * one-finger moves shift x and y, two-finger drags turn about y, and pinches add equally to every
 * scale axis.
 */
using UnityEngine;
using UnityEngine.UI;

public class GestureHandler : MonoBehaviour,IGesture {
    public Text singleMove;
    public Text doubleMove;
    public Text doublePinch;

    void Start () {
        
    }
	
	void Update () {
        
	}

    public void OnSingleMove(Vector2 deltaMove)
    {
        singleMove.text = deltaMove.ToString("f4");
        transform.position += new Vector3(deltaMove.x, deltaMove.y,0);
    }
    public void OnDoubleMove(Vector2 deltaMove)
    {
        doubleMove.text = deltaMove.ToString("f4");
        // The x delta is read as radians, so 0.01 turns the object about 0.57 degrees.
        transform.eulerAngles += new Vector3(0, deltaMove.x * 180 /Mathf.PI, 0);
    }
    public void OnDoublePinch(float deltaMove)
    {
        doublePinch.text = deltaMove.ToString("f4");
        transform.localScale += new Vector3(deltaMove, deltaMove,deltaMove);
    }
}
