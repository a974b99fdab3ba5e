/*
 * Reads and writes the text of the Text component that GetElement returns for an empty path.
 */
using UnityEngine.UI;
/// <summary>
/// 文本
/// </summary>
public class UIText : UIElement
{
    public void SetText(string text)
    {
        GetElement<Text>(string.Empty).text = text;
    }

    public string GetText()
    {
        return GetElement<Text>(string.Empty).text;
    }
}
