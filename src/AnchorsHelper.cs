/*
 * On Start, resets local position and scale and zeroes the RectTransform offsets so its edges meet
 * its anchors, then prints the rect.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnchorsHelper : MonoBehaviour
{

    void Start()
    {
        transform.localPosition = Vector3.zero;
        transform.localScale = Vector3.one;
        RectTransform rt = GetComponent<RectTransform>();
        rt.offsetMin = new Vector2(0, 0);
        rt.offsetMax = new Vector2(0, 0);
        print(rt.rect);
    }

    // Update is called once per frame
    void Update()
    {
    }
}
