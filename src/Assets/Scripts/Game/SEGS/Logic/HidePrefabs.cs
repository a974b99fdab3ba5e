/*
 * Deactivates its own GameObject once hideTime seconds of frame time have passed since it was last
 * enabled, and restarts the count on each enable.
 */
using UnityEngine;

public class HidePrefabs : MonoBehaviour
{
    public float hideTime;
    private float m_fCurHideTime; 
    private void OnEnable()
    {
        m_fCurHideTime = 0;
    }
    private void Update()
    {
        if (gameObject.activeSelf)
        {
            m_fCurHideTime += Time.deltaTime;
            if (m_fCurHideTime >= hideTime)
            {
                m_fCurHideTime = 0;
                gameObject.SetActive(false);
            }
        }
    }
}
