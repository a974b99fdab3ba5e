/*
 * Per-prefab character settings from the Inspector: prop and head anchor points, footstep timing
 * and audio clip names.
 */
using UnityEngine;

public class SEHCharacterAloneData : MonoBehaviour
{
    public Transform HammerPropPoint;
    public Transform HeadPoint;
    public float footstepSoundTime = 1.0f;
    public string StartRunAuido = string.Empty;
    public string JumpAuido = string.Empty;
    public string HeadBackAuido = string.Empty;
}
