/*
 * Loads a Sprite from a Resources path.
 */
using UnityEngine;

public class ObjectLoader {

    // 按Resources路径取图片, 没有时为null
    public static Sprite GetSpriteBySpriteHolder(string path) {
        return Resources.Load<Sprite>(path);
    }
}
