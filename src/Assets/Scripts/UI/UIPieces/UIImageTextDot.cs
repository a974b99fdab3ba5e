/*
 * Fills an item slot: it sets the icon sprite from the path prefix plus the item id, writes the
 * count, and shows or hides that count.
 */
using UnityEngine;

/// <summary>
/// 物品图标加数量: 子节点Image为图标(路径前缀+物品id), Num为数量
/// </summary>
public class UIImageTextDot : UIElement
{
    public void refresh(string path, int itemId, string count, bool showNum, UIBoxBase parent)
    {
        GetElement<UIImage>("Image").SetSprit(ObjectLoader.GetSpriteBySpriteHolder(path + itemId));
        UIText num = GetElement<UIText>("Num");
        num.SetText(count);
        if (showNum)
        {
            num.Show();
        }
        else
        {
            num.Hide();
        }
    }
}
