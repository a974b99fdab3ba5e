/*
 * Subclasses supply only Sample. Update continues from whatever tweenFactor holds, so a restart
 * needs ResetToBeginning before the component is enabled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UGUI
{
    /// <summary>
    /// 补间动画基类: 启用时tweenFactor在duration秒内从当前值走到1(不受timeScale影响),
    /// 走完后禁用自身并依次调用AddOnFinished加入的回调
    /// </summary>
    public abstract class UITweenerBase : MonoBehaviour
    {
        public float duration = 1f;
        public float tweenFactor = 0f;

        private List<Action<UITweenerBase>> mOnFinished = new List<Action<UITweenerBase>>();

        void Update()
        {
            // Example: with a duration of 0.5, each 0.1 s frame adds 0.2, so five frames reach 1.
            // A zero or negative duration jumps straight to 1.
            tweenFactor = duration > 0f ? Mathf.Clamp01(tweenFactor + Time.unscaledDeltaTime / duration) : 1f;
            Sample(tweenFactor);
            if (tweenFactor >= 1f)
            {
                enabled = false;
                // Looping over a copy lets a callback add or remove callbacks safely. Callbacks
                // stay registered for later runs.
                foreach (Action<UITweenerBase> onFinished in mOnFinished.ToArray())
                {
                    onFinished(this);
                }
            }
        }

        public void ResetToBeginning()
        {
            tweenFactor = 0f;
            // Sampling 0 at once puts the target at its start value before the first Update.
            Sample(0f);
        }

        // 同一个回调只加一次
        public void AddOnFinished(Action<UITweenerBase> onFinished)
        {
            if (!mOnFinished.Contains(onFinished))
            {
                mOnFinished.Add(onFinished);
            }
        }

        public void RemoveAllOnFinished()
        {
            mOnFinished.Clear();
        }

        protected abstract void Sample(float factor);
    }
}
