/*
 * Exposes the Image that GetElement returns for an empty path and lets callers swap its sprite.
 */
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 图片
/// </summary>
public class UIImage : UIElement
{
    public Image image
    {
        get { return GetElement<Image>(string.Empty); }
    }

    public void SetSprit(Sprite sprite)
    {
        image.sprite = sprite;
    }
}
