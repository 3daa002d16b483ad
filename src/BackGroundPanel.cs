/*
 * Declares a SettingPanelBase subclass that adds only an empty constructor.
 */
using UnityEngine;
using DG.Tweening;

public class BackGroundPanel : SettingPanelBase
{

    public BackGroundPanel()
    {
        
    }
}
