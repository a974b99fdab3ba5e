/*
 * Plays or stops the idle voice clip of four role entries, 1101, 2101, 3101 and 4101, each read
 * from the RCRoleInfoData config by its key. The play methods stay silent until pIsCanAudio has
 * been set true. StopAllIdleAudio ignores that flag and stops all four clips.
 */
using SG;
using UnityEngine;

public class UISpecificAni : MonoBehaviour
{

    private bool mIsCanAudio = false;
    /// <summary>
    /// Write-only switch: until this is set true, the four Idle voice methods return before
    /// reaching the audio manager.
    /// </summary>
    public bool pIsCanAudio
	{
		set	
		{
			this.mIsCanAudio = value;
		}
	}
	public void Idle1101Voice()
    {
		if (!mIsCanAudio) return;

        SEHAudioManager.Instance.PlayAudio(ConfigDataT<RCRoleInfoData>.dataMap[1101].audio, false, true, AudioType.Sound);
    }

    public void Idle2101Voice()
    {
		if (!mIsCanAudio) return;

        SEHAudioManager.Instance.PlayAudio(ConfigDataT<RCRoleInfoData>.dataMap[2101].audio, false, true, AudioType.Sound);
    }

    public void Idle3101Voice()
    {
		if (!mIsCanAudio) return;

        SEHAudioManager.Instance.PlayAudio(ConfigDataT<RCRoleInfoData>.dataMap[3101].audio, false, true, AudioType.Sound);
    }

    public void Idle4101Voice()
    {
		if (!mIsCanAudio) return;

        SEHAudioManager.Instance.PlayAudio(ConfigDataT<RCRoleInfoData>.dataMap[4101].audio, false, true, AudioType.Sound);
    }

    /// <summary>
    /// Stops the four clips without checking mIsCanAudio, so it works even after playback has been
    /// switched off.
    /// </summary>
    public void StopAllIdleAudio()
    {
        SEHAudioManager.Instance.StopAudio(ConfigDataT<RCRoleInfoData>.dataMap[1101].audio);
        SEHAudioManager.Instance.StopAudio(ConfigDataT<RCRoleInfoData>.dataMap[2101].audio);
        SEHAudioManager.Instance.StopAudio(ConfigDataT<RCRoleInfoData>.dataMap[3101].audio);
        SEHAudioManager.Instance.StopAudio(ConfigDataT<RCRoleInfoData>.dataMap[4101].audio);
    }
}
