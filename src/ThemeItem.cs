/*
 * Declares a MonoBehaviour that adds only an empty constructor.
 */
using UnityEngine;

public class ThemeItem : MonoBehaviour
{

    public ThemeItem()
    {

    }
}
