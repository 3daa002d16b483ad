/*
 * Declares a SettingPanelBase subclass that adds only an empty constructor.
 */
using UnityEngine;
using DG.Tweening;

public class CardBackPanel : SettingPanelBase
{

    public CardBackPanel()
    {

    }
}
