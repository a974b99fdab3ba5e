/*
 * Places this object behind target on every physics step. x follows 90% of target's x, z trails by
 * distance, and y eases toward a base height plus height. mESmoothFollow chooses how z is set:
 * fixed offset, easing distance out or back, frozen at a stored z, or catching up from it.
 * ChangemStatue switches the mode and records z for Stop. Height and distance changes ease after
 * the position is written, and SetMomentWantedHeight snaps height to the target for 30 steps.
 */
using UnityEngine;
/// <summary>
/// SmoothFollow 控制摄像机位置
/// </summary>
public class SmoothFollow : MonoBehaviour {
	
	public Transform target;
	public float distance = 10.0f;
	public float height = 5.0f;
	public float rotationDamping;
	public float heightDamping;
	
	private float m_fCurDis;		//目标距离
	private float m_fCurHeight;	//玩家目标height

	/// <summary>
	/// The distance at Start. ResetPullFar eases back to it and then returns to None.
	/// </summary>
	private float m_fDistance;	//原来摄像机相对玩家的距离
	
	private float m_fInitDis;		//初始化距离
	private float m_fInitHeight;	//初始化高度

	private ESmoothFollow mESmoothFollow;
	private float m_fStopDis;

	private bool m_bIsChangeHeight;  //是否改变高度
	private bool m_bIsChangeDis;     //是否改变距离

	private float m_fPullFarValue;		//拉长值

	private bool m_bIsMomentWantedHeight;
	private int m_iMomentWantedHeightCount;

	// Use this for initialization
	void Start () {
		m_bIsChangeHeight = false;
		m_bIsChangeDis = false;
		m_fDistance = distance;
		mESmoothFollow = ESmoothFollow.None;

		//记录初始距离和高度
		m_fInitDis = distance;
		m_fInitHeight = height;

		m_bIsMomentWantedHeight = false;
		
	}
	
	 void FixedUpdate () {
		
		if (SEHCharacterManager.Instance.pPlayer == null) {
			return;
		}

		if(!target)
			return;
		
		float wantedHeight = 0;
		// Uses target's own y when pIsFollowTargetHight is set, otherwise the character logic's
		// pGroundHeight.
		if (SEHCharacterManager.Instance.pPlayer.pCharacterLogic.pIsFollowTargetHight)  {
			wantedHeight = target.position.y + this.height;
		} else {
			wantedHeight = SEHCharacterManager.Instance.pPlayer.pCharacterLogic.pGroundHeight + this.height;
		}
		
		float currentHeight = transform.position.y;
		
		// For 30 FixedUpdate calls after SetMomentWantedHeight, damping is skipped and y sits
		// exactly at target y plus height.
		if (m_bIsMomentWantedHeight) {
			currentHeight = target.position.y + height;
			m_iMomentWantedHeightCount++;

			if (m_iMomentWantedHeightCount >= 30) {
				m_bIsMomentWantedHeight = false;
			}
		} else {
			// With heightDamping 2 and a 0.02 s step, each call closes 4% of the remaining gap.
			currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * Time.deltaTime);
		}

		Vector3 temp = target.position;
		// Only 90% of the sideways offset is followed, so target x=2 gives x=1.8.
		temp.x *= 0.9f;

		switch(mESmoothFollow) {
		case ESmoothFollow.None:
			transform.position = new Vector3(temp.x, currentHeight, temp.z - distance);

			break;
		case ESmoothFollow.PullFar:

			distance = Mathf.Lerp(distance, m_fPullFarValue, Time.deltaTime * 10.0f);
			transform.position = new Vector3(temp.x, currentHeight, temp.z - distance);
		
			break;
		case ESmoothFollow.ResetPullFar:

			//重置视角
			distance = Mathf.Lerp(distance, m_fDistance, Time.deltaTime * 6.0f);
			transform.position = new Vector3(temp.x, currentHeight, temp.z - distance);
		
			// A 0.05 threshold snaps and ends the ease. The height and distance eases below use
			// the same threshold.
			if (Mathf.Abs(distance - m_fDistance) <= 0.05f) {
				distance = m_fDistance;
				ChangemStatue(ESmoothFollow.None);
			}

			break;
		case ESmoothFollow.Stop:
		
			// z stays at the value ChangemStatue recorded on entering Stop.
			transform.position = new Vector3(temp.x, currentHeight, m_fStopDis);
			
			break;
		case ESmoothFollow.StopRecover:
		
			//速度恢复
			float tempSpeed = SEHCharacterManager.Instance.pPlayer.pCharacterLogic.GetPlayerCurSpeed() * ((temp.z - distance) / m_fStopDis) * 1.5f;
			m_fStopDis += tempSpeed;
			
			transform.position = new Vector3(temp.x, currentHeight, m_fStopDis);
			
			if (Mathf.Abs(m_fStopDis - (temp.z - distance)) < tempSpeed) {
				ChangemStatue(ESmoothFollow.None);
			}
			
			break;
		}
		
		//改变高度
		if (m_bIsChangeHeight) {
			height = Mathf.Lerp(height, m_fCurHeight, Time.deltaTime * 7.0f);
			if (Mathf.Abs(m_fCurHeight - height) <= 0.05f) {
				height = m_fCurHeight;
				m_bIsChangeHeight = false;
			}
		}
		
		//改变距离
		if (m_bIsChangeDis) {
			distance = Mathf.Lerp(distance, m_fCurDis, Time.deltaTime * 7.0f);
			if (Mathf.Abs(distance - m_fCurDis) <= 0.05f) {
				distance = m_fCurDis;
				m_bIsChangeDis = false;
			}
		}
	}

	public void ChangemStatue(ESmoothFollow _statue) {
		mESmoothFollow = _statue;
		switch(mESmoothFollow) {
		case ESmoothFollow.None:
			break;
		case ESmoothFollow.Stop:
			m_fStopDis = transform.position.z;
			break;
		case ESmoothFollow.StopRecover:

			break;
		case ESmoothFollow.PullFar:
		
			break;
		}
	}

	/// <summary>
	/// 设置拉长的值
	/// </summary>
	/// <param name="_value">Value.</param>
	public void SetPullFarValue(float _value) {
		m_fPullFarValue = _value;
	}

	/// <summary>
	/// 改变高度单次调用
	/// </summary>
	/// <param name="_height">Height.</param>
	public void ChangeHeight(float _height)
	{
		m_bIsChangeHeight = true;
		m_fCurHeight = _height;
	}

	/// <summary>
	/// Eases back to the height recorded in Start.
	/// </summary>
	public void ResetChangeHeight()
	{
		m_bIsChangeHeight = true;
		m_fCurHeight = m_fInitHeight;
	}

	/// <summary>
	/// 动态立即修改高度
	/// </summary>
	public void SetMomentWantedHeight() {
		m_iMomentWantedHeightCount = 0;
		m_bIsMomentWantedHeight = true;
	}

	/// <summary>
	/// 改变距离
	/// </summary>
	/// <param name="_dis">Dis.</param>
	public void ChangeDis(float _dis)
	{
		m_bIsChangeDis = true;
		m_fCurDis = _dis;
	}
}
