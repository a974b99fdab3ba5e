/*
 * Carries a tip's type, text and optional target box; new TipData() gives TipType.None, empty
 * content and a null box.
 */
using UnityEngine;

public class TipData
{
    public TipData(EnumDataDef.TipType _type = EnumDataDef.TipType.None, string _content = "", UIBoxBase _intentBox = null)
    {
        type = _type;
        Content = _content;
        intentBox = _intentBox;
    }
    public EnumDataDef.TipType type { get; set; }
    public string Content { get; set; }
    public UIBoxBase intentBox { get; set; }
}
