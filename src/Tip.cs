using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 提示: shows a message in its Text and hides it again after 2 s.
/// </summary>
public class Tip : MonoBehaviour
{
    public Text text;

    float remain = 0f;

    public void ShowTip(string tip)
    {
        text.text = tip;
        text.gameObject.SetActive(true);
        remain = 2f;
    }

    void Update()
    {
        if (remain > 0f)
        {
            remain -= Time.deltaTime;
            if (remain <= 0f)
            {
                text.gameObject.SetActive(false);
            }
        }
    }
}
