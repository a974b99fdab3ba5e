/*
 * Exposes the RawImage that GetElement returns for an empty path.
 */
using UnityEngine.UI;
/// <summary>
/// 原始图片(显示RenderTexture)
/// </summary>
public class UIRawImage : UIElement
{
    public RawImage rawImage
    {
        get { return GetElement<RawImage>(string.Empty); }
    }
}
