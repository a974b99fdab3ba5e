/*
 * Turns pointer drags on a UI element into player moves. A drag step past 6 pixels on an axis sets
 * direction flags, and the first step that sets a flag while detection is armed calls jump, roll,
 * left or right move on the player's character logic. Pointer down arms detection through
 * m_bIsCheck, and firing an action or releasing the pointer disarms it. The IDelayResetCheck
 * coroutine re-arms it and clears the flags 0.15 seconds after each disarm, so a long drag can
 * fire again. During a slide guide only the guided direction is accepted, and a matching right or
 * left swipe ends that guide step.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class InputGesture : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
{
    bool m_bIsCheck = false;
    Vector2 m_vecMousePos;
    float m_fTime = 0.0f;
    Vector2 m_lastDeltaPos = new Vector2(0, 0); 
    bool isDirRight = false;
    bool isDirLeft = false;
    bool isDirUp = false;
    bool isDirDown = false;

    void Start()
    {
        StartCoroutine(IDelayResetCheck());
    }

    void Update()
    {

    }

    /// <summary>
    /// Runs for the component's lifetime. Each frame it checks whether detection is disarmed, and
    /// if so it waits 0.15 s, then re-arms and clears the flags. The yield return 0 keeps the loop
    /// from spinning inside a single frame.
    /// </summary>
    IEnumerator IDelayResetCheck()
    {
        while (true)
        {
            if (!m_bIsCheck)
            {
                yield return new WaitForSeconds(0.15f);
                m_bIsCheck = true;
                isDirRight = false;
                isDirLeft = false;
                isDirUp = false;
                isDirDown = false;              
            }
            yield return 0;
        }
    }

    /// <summary>
    /// 使用过道具后延迟重置障碍物字典
    /// </summary>
    IEnumerator DelayedResetGuideUseObject()
    {
        yield return new WaitForSeconds(1.0f);
        //重置障碍物列表
        SEHCharacterManager.Instance.pPlayer.ResetGuideUseObject();
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
    } 

    public void OnPointerDown(PointerEventData eventData)
    {
        // Arming here lets the first qualifying drag event act at once, without waiting for the
        // coroutine.
        m_bIsCheck = true;
        m_vecMousePos = Input.mousePosition;
        m_fTime = 0.0f;     
    }

    public void OnPointerUp(PointerEventData eventData)
    { 
        // Clearing the flags on release stops a direction left over from a finished drag from
        // reaching the guide checks at the end of OnDrag on the next drag.
        isDirRight = false;
        isDirLeft = false;
        isDirUp = false;
        isDirDown = false;       
        m_bIsCheck = false;       
    }

    public void OnDrag(PointerEventData eventData)
    {
        //步伐
        float nOffTestA = 6f;
        // eventData.delta is the movement since the previous drag event, so the 6-pixel threshold
        // applies per event, not to the whole drag. A slow drag under 6 pixels per event on both
        // axes never triggers.
        if (m_bIsCheck)
        {
            if (eventData.delta.y > nOffTestA)
            {
                // During a slide guide, a step in any direction other than the guided one returns
                // from the whole handler. For example, delta (10, 8) while the guide wants Up
                // passes the up check, but the right check returns, so neither a move nor the
                // guide completion runs.
                if (SingletonNoMono<RCGuideManager>.Instance.pCurGuideType != EGuideType.Up && SingletonNoMono<RCGuideManager>.Instance.pIsInSlideGuide)
                {
                    return;
                }
                isDirUp = true;
            }

            if (eventData.delta.y < -nOffTestA)
            {
                if (SingletonNoMono<RCGuideManager>.Instance.pCurGuideType != EGuideType.Down && SingletonNoMono<RCGuideManager>.Instance.pIsInSlideGuide)
                {
                    return;
                }
                isDirDown = true;
            }

            if (eventData.delta.x > nOffTestA)
            {
                if (SingletonNoMono<RCGuideManager>.Instance.pCurGuideType != EGuideType.Right && SingletonNoMono<RCGuideManager>.Instance.pIsInSlideGuide)
                {
                    return;
                }
                isDirRight = true;
            }

            if (eventData.delta.x < -nOffTestA)
            {
                if (SingletonNoMono<RCGuideManager>.Instance.pCurGuideType != EGuideType.Left && SingletonNoMono<RCGuideManager>.Instance.pIsInSlideGuide)
                {
                    return;
                }
                isDirLeft = true;
            }

            float nOffsetXAbs = 0f;
            float nOffsetYAbs = 0f;

            // When one step sets both a vertical and a horizontal flag, the larger absolute delta
            // decides. Delta (10, 8) gives a right move, while (7, 7) is a tie and gives the
            // vertical action, because the comparison is strict.
            if (isDirUp && isDirLeft)
            {
                nOffsetXAbs = Mathf.Abs(eventData.delta.x);
                nOffsetYAbs = Mathf.Abs(eventData.delta.y);
                if (nOffsetXAbs > nOffsetYAbs)
                {
                    SEHCharacterManager.Instance.pPlayer.pCharacterLogic.CallLMove();
                }
                else
                {
                    SEHCharacterManager.Instance.pPlayer.pCharacterLogic.CallJump();
                }
                // Each branch disarms detection, so one drag fires one action until the coroutine
                // re-arms it.
                m_bIsCheck = false;
            }
            else if (isDirUp && isDirRight)
            {
                nOffsetXAbs = Mathf.Abs(eventData.delta.x);
                nOffsetYAbs = Mathf.Abs(eventData.delta.y);
                if (nOffsetXAbs > nOffsetYAbs)
                {
                    SEHCharacterManager.Instance.pPlayer.pCharacterLogic.CallRMove();
                }
                else
                {
                    SEHCharacterManager.Instance.pPlayer.pCharacterLogic.CallJump();
                }
                m_bIsCheck = false;
            }
            else if (isDirDown && isDirLeft)
            {
                nOffsetXAbs = Mathf.Abs(eventData.delta.x);
                nOffsetYAbs = Mathf.Abs(eventData.delta.y);
                if (nOffsetXAbs > nOffsetYAbs)
                {
                    SEHCharacterManager.Instance.pPlayer.pCharacterLogic.CallLMove();
                }
                else
                {
                    SEHCharacterManager.Instance.pPlayer.pCharacterLogic.CallRoll();
                }
                m_bIsCheck = false;
            }
            else if (isDirDown && isDirRight)
            {
                nOffsetXAbs = Mathf.Abs(eventData.delta.x);
                nOffsetYAbs = Mathf.Abs(eventData.delta.y);
                if (nOffsetXAbs > nOffsetYAbs)
                {
                    SEHCharacterManager.Instance.pPlayer.pCharacterLogic.CallRMove();
                }
                else
                {
                    SEHCharacterManager.Instance.pPlayer.pCharacterLogic.CallRoll();
                }
                m_bIsCheck = false;
            }
            else if (isDirUp)
            {
                SEHCharacterManager.Instance.pPlayer.pCharacterLogic.CallJump();
                m_bIsCheck = false;
            }
            else if (isDirDown)
            {
                SEHCharacterManager.Instance.pPlayer.pCharacterLogic.CallRoll();
                m_bIsCheck = false;
            }
            else if (isDirLeft)
            {
                SEHCharacterManager.Instance.pPlayer.pCharacterLogic.CallLMove();
                m_bIsCheck = false;
            }
            else if (isDirRight)
            {
                SEHCharacterManager.Instance.pPlayer.pCharacterLogic.CallRMove();
                m_bIsCheck = false;
            }            
        }

        // This block runs whether or not detection was armed, using flags that stay set until
        // release or the coroutine clears them. A matching right swipe resumes the game, hides the
        // guide, stops slide checking and records step 2 and the guide as finished.
        if (isDirRight)
        {
            if (SingletonNoMono<RCGuideManager>.Instance.pCurGuideType == EGuideType.Right)
            {
                TimeManager.Instance.GameResume();
                SingletonNoMono<RCGuideManager>.Instance.pCurGuideType = EGuideType.None;
                SingletonNoMono<RCGuideManager>.Instance.HideAllSection();
                //去除滑动检测
                SingletonNoMono<RCGuideManager>.Instance.pIsInSlideGuide = false;                
                //设置该步骤为已完成步骤
                SingletonNoMono<RCGuideManager>.Instance.SetFinishGuideStep(2);
                SingletonNoMono<RCGuideManager>.Instance.SetFinishGuide();
                SingletonNoMono<RCGuideManager>.Instance.SlideGuideFinsih();
            }
        }        
        if (isDirLeft)
        {
            // For the left guide, only the game is resumed, the guide type is cleared and the
            // sections are hidden. pIsInSlideGuide and the finished-step records are left as they
            // are.
            if (SingletonNoMono<RCGuideManager>.Instance.pCurGuideType == EGuideType.Left)
            {
                TimeManager.Instance.GameResume();
                SingletonNoMono<RCGuideManager>.Instance.pCurGuideType = EGuideType.None;
                SingletonNoMono<RCGuideManager>.Instance.HideAllSection();
            }
        }
    }
}
