/*
 * Scrolls the RawImage texture sideways by one full width per second.
 */
using UnityEngine;
using UnityEngine.UI;
public class RawImageAnimation : MonoBehaviour {
    public RawImage image;
    private float xnow = 0;

    void Start () {
	
	}

    void Update()
    {
        xnow += Time.deltaTime;
        // Keeps the offset in [0, 1): 1.3 becomes 0.3.
        xnow -= (Mathf.FloorToInt(xnow));
        image.uvRect = new Rect(xnow, 0, 1, 1);
    }
}
