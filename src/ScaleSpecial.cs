using UnityEngine;

public class ScaleSpecial : MonoBehaviour
{
    /// <summary>
    /// State counter: 0 sets the scale 1% larger, 1 sets the exact value on the next frame, 2 does
    /// nothing.
    /// </summary>
    private int updateCount = 2;//2 -> none ; 0 -> update from defalut  ;  1 -> need update to localScale
    [HideInInspector]
    public Vector3 localScale;
    // Use this for initialization

    public void SetScaleToScale()
    {
        updateCount = 0;
    }

    void Update()
    {
        if (updateCount == 0)
        {
            // Setting the size one frame off and then exact makes sure the value actually changes,
            // so the layout refreshes even when localScale is already the current scale.
            transform.localScale = localScale * 1.01f;
            updateCount = 1;
        }
        else if (updateCount == 1)
        {
            transform.localScale = localScale;
            updateCount = 2;
        }
    }

    void OnDestroy()
    {

    }
}
