/*
 * Plays the roll-ball animation each time the object is enabled and calls a registered callback
 * once when the animation finishes.
 */
using UnityEngine;

public class SEHBallProp : MonoBehaviour
{
    public delegate void CallBack();

    Animator mAnimator;
    CallBack AnimFinishCB;
    GameObject m_rollBallObj;

    void OnEnable()
    {
        if (mAnimator == null)
        {
            // The ball and its Animator are the first child of the first child. They are looked up
            // once and cached.
            Transform RollBallTrans = gameObject.transform.GetChild(0).GetChild(0);
            m_rollBallObj = RollBallTrans.gameObject;
            mAnimator = RollBallTrans.GetComponent<Animator>();
        }
        mAnimator.enabled = true;
    }
    void Start()
    { 
    }

    public void SetCallBack(CallBack _cb)
    {
        AnimFinishCB = _cb;
    }

    public GameObject GetRollBallObj()
    {
        return m_rollBallObj;
    }

    void Update()
    {
        if (mAnimator != null && mAnimator.enabled)
        {
            // At 99% of the layer-0 state the callback fires and the animator is disabled, so the
            // callback runs once per enable.
            if (mAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.99f)
            {
                if (AnimFinishCB != null)
                {
                    AnimFinishCB();
                }
                mAnimator.enabled = false;
            }
        }
    }
}
