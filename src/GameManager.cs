/*
 * Logs a message when the component starts and does nothing else.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
    void Start()
    {
        Debug.Log("GameManager Start");
    }
}
