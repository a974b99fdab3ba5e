/*
 * Turns an animation curve into a per-frame offset along one fixed axis, advancing its own clock
 * by the delta passed in. SetData starts playback from time zero. GetOffset returns zero before
 * SetData, after Stop, and once a Once curve passes its last key.
 */
using UnityEngine;

// 单方向的镜头晃动: 偏移 = 方向 * 曲线值 * 幅度
public class CameraShake {
	public enum PlayType {
		Once,
		Loop,
	}

	private Vector3 mDir;
	private PlayType mPlayType;
	private float m_fRange;
	private AnimationCurve mCurve;
	private float m_fTime;
	private bool m_bIsPlay;

	public CameraShake(Vector3 _dir) {
		mDir = _dir;
	}

	public void SetData(PlayType _type, Vector3 _range, AnimationCurve _curve) {
		mPlayType = _type;
		// Only the x component of the range vector scales the offset.
		m_fRange = _range.x;
		mCurve = _curve;
		m_fTime = 0;
		m_bIsPlay = true;
	}

	public void Stop() {
		m_bIsPlay = false;
	}

	public Vector3 GetOffset(float _deltaTime) {
		if (!m_bIsPlay) {
			return Vector3.zero;
		}
		float length = mCurve[mCurve.length - 1].time;
		m_fTime += _deltaTime;
		if (m_fTime > length) {
			if (mPlayType == PlayType.Once) {
				m_bIsPlay = false;
				return Vector3.zero;
			}
			// Loop wraps the clock, e.g. curve length 1 and time 1.3 continue at 0.3.
			m_fTime %= length;
		}
		return mDir * (mCurve.Evaluate(m_fTime) * m_fRange);
	}
}
