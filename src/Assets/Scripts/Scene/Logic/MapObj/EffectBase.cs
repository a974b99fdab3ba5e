/*
 * Returns a scene effect to the spawn pool LifeTime seconds after Init; calling Init again stops
 * the old countdown and starts a new one.
 */
using System.Collections;
using UnityEngine;

// 场景特效: 播放一段时间后回收
public class EffectBase : MonoBehaviour
{
    public float LifeTime = 2f;

    public void Init()
    {
        StopAllCoroutines();
        StartCoroutine(DelayRecycle());
    }

    private IEnumerator DelayRecycle()
    {
        yield return new WaitForSeconds(LifeTime);
        GameSpawnManager.Instance.DespawnProp(gameObject);
    }
}
