using UnityEngine;

/// <summary>
/// Spins the object about z by RotateSpeed degrees each frame, so the speed depends on frame rate.
/// </summary>
public class RotateEff : MonoBehaviour
{

    public float RotateSpeed = 50;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    public void Update()
    {
        transform.Rotate(0, 0, RotateSpeed);
    }
}
