/*
 * Fills one list entry's badge sprite, title and progress fill and stores its index in Init;
 * ClickItem passes that index to ClickAction when a handler is set.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ArchieveUIItem : MonoBehaviour
{
    public Image BadgeImage;
    public Text BadgeName;
    public Image ProcessFill;
    public int ArchieveIndex;
    public Action<int> ClickAction;

    public void Init(int index, Sprite img, string title, float fillAmount)
    {
        ArchieveIndex = index;
        BadgeName.text = title;
        BadgeImage.sprite = img;
        ProcessFill.fillAmount = fillAmount;
    }

    public void ClickItem()
    {
        if (ClickAction != null)
        {
            ClickAction(ArchieveIndex);
        }
    }
}
