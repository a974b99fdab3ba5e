/*
 * Passes pointer clicks on this UI element to one bound handler, handing it the button's own
 * GameObject, and sets the sprite or color of the element's Image.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
/// <summary>
/// 按钮: 点击时把自身的GameObject交给绑定的方法
/// </summary>
public class UIButton : UIElement, IPointerClickHandler
{
    private Action<GameObject> mOnClick;

    public void OnBindEventClick(Action<GameObject> onClick)
    {
        // Binding replaces any earlier handler, because only one is kept.
        mOnClick = onClick;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (mOnClick != null)
        {
            mOnClick(gameObject);
        }
    }

    public void SetSprit(Sprite sprite)
    {
        GetElement<Image>(string.Empty).sprite = sprite;
    }

    public void SetColor(Color color)
    {
        GetElement<Image>(string.Empty).color = color;
    }
}
