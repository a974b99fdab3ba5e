/*
 * Scene camera controller reached through Instance, which stays null until Awake runs. Awake binds
 * the first child as the camera parent and reads its Camera, HangCameraShake and CameraMohu, plus
 * the SmoothFollow on this object. Public calls set only targets and flags; FixedUpdate eases the
 * parent's local position and rotation and the field of view toward them, clearing each flag
 * within 0.05. Speed-line effects are created on first use and afterwards only toggled.
 */
using UnityEngine;

/// <summary>
/// 摄像机管理类
/// </summary>
public class SEHCameraManage : MonoBehaviour {
	private static SEHCameraManage mInstance = null;
	public static SEHCameraManage Instance {
		get {
			return mInstance;
		}
	}

	//CameraPar 控制抖动
	private Transform mCameraParent;
	private SmoothFollow mSmoothFollow;
	private HangCameraShake mHangCameraShake;
	private CameraMohu mCameraMohu;
	/// <summary>
	/// Starting local euler angles of the camera parent. ResetCameraPos and ResetCameraMove return
	/// to these.
	/// </summary>
	private Vector3 mCameraAngle;

	private bool m_bIsCameraVague;      //模糊
	private float m_fCameraVagueValue;  //模糊参数值

	private bool m_bStartCameraEffMove; //是否开始移动摄像机
	private bool m_bIsLookTarget;       //摄像机始终朝向跑步
	private Vector3 mCameraEffMovePos;
	private Vector3 mCameraEffMoveAngle;
	/// <summary>
	/// Lerp factor per step is deltaTime times this value, so 0.02 times 3 gives 0.06.
	/// </summary>
	private float m_fTimeMultiple;

	private bool m_bIsCameraMovePos;    //判断是否相机移动方向
	private bool m_bIsCameraMoveAngle;  //判断是否相机移动方向
	/// <summary>
	/// This flag and m_bIsChangeFOV clear each other, so only one ease writes fieldOfView at a
	/// time.
	/// </summary>
	private bool mIsChangeCameraView = false;
	private float mCameraViewValue;
	private float m_fViewTimeMultiple;
	private Camera mCamera;

	private bool m_bIsChangeFOV;
	/// <summary>
	/// m_fCurFOV is the field of view read in Awake, which ResetFOV eases back to. m_fFOV is the
	/// current SetFOV or ResetFOV target.
	/// </summary>
	private float m_fCurFOV;
	private float m_fFOV;

	//Eff
	private GameObject m_gSpeedLineEff;
	private GameObject m_gSpeedLineEff2;
	private GameObject m_gSpeedLineEff3;
	private GameObject m_gSpeedLineEff4;
	private GameObject m_gAwardSpaceSpeedLine;
	
	//========================================================
	public Transform pCameraParent {
		get {
			return this.mCameraParent;
		}
	}

	public SmoothFollow pSmoothFollow {
		get {
			return this.mSmoothFollow;
		}
	}

	public Camera pCamera {
		get {
			return mCamera;
		}
	}
	//========================================================
	
	void Awake() {
		mInstance = this;
		// Expects the camera on the first child. GetChild(0) throws if this object has no
		// children.
		mCameraParent = this.transform.GetChild (0);
		mCamera = mCameraParent.GetComponent<Camera> ();
		m_fCurFOV = mCamera.fieldOfView;
		mHangCameraShake = mCameraParent.GetComponent<HangCameraShake> (); //晃动
		mCameraMohu = mCameraParent.GetComponent<CameraMohu> ();//模糊
		mSmoothFollow = this.GetComponent<SmoothFollow>();
		
		mCameraAngle = mCameraParent.transform.localEulerAngles;
		m_bStartCameraEffMove = false;
		m_bIsLookTarget = false;
	}

	// Use this for initialization
	void Start () {
		
	}

	void FixedUpdate() {
		//镜头是否事实朝向玩家
		if (m_bIsLookTarget) {
			// When an angle move is also active, the lerp below starts from the rotation this line
			// just set.
			mCameraParent.transform.localRotation = Quaternion.Lerp (mCameraParent.transform.localRotation, Quaternion.Euler (GetLookTargetAngle ()), Time.deltaTime * 5.0f);
		}

		//移动摄像机
		if (m_bStartCameraEffMove) {
			//位置
			if (m_bIsCameraMovePos) {
				mCameraParent.transform.localPosition = Vector3.Lerp (mCameraParent.transform.localPosition, mCameraEffMovePos, Time.deltaTime * m_fTimeMultiple);
				// Position is done within 0.05 units. The move ends only after both position and
				// angle are done.
				if (Vector3.Distance (mCameraParent.transform.localPosition, mCameraEffMovePos) < 0.05f) {
					m_bIsCameraMovePos = false;
				}

			}
			//偏转
			if (m_bIsCameraMoveAngle) {
				mCameraParent.transform.localRotation = Quaternion.Lerp (mCameraParent.transform.localRotation, Quaternion.Euler (mCameraEffMoveAngle), Time.deltaTime * m_fTimeMultiple);
				if (Vector3.Distance (mCameraParent.transform.localEulerAngles, mCameraEffMoveAngle) < 0.05f) {
					m_bIsCameraMoveAngle = false;
				}
			}

			//止
			if (!m_bIsCameraMovePos && !m_bIsCameraMoveAngle) {
				m_bStartCameraEffMove = false;
			}
		}

		if (mIsChangeCameraView)
		{
			float tempValue = mCamera.fieldOfView;
			// The caller's multiple sets the speed, so multiple 1 with a 0.02 s step closes 2% of
			// the gap.
			mCamera.fieldOfView = Mathf.Lerp(tempValue, mCameraViewValue, Time.deltaTime * m_fViewTimeMultiple);
			if (Mathf.Abs(mCamera.fieldOfView - mCameraViewValue) < 0.05f)
			{
				mIsChangeCameraView = false;
			}
		}


		//镜头模糊
		if (m_bIsCameraVague) {
			mCameraMohu._fSampleDist = Mathf.Lerp (mCameraMohu._fSampleDist, m_fCameraVagueValue, Time.deltaTime * 6.0f);
			if (Mathf.Abs (mCameraMohu._fSampleDist - m_fCameraVagueValue) <= 0.05f) {
				mCameraMohu._fSampleDist = m_fCameraVagueValue;
				m_bIsCameraVague = false;
			}
		}

		//镜头视野变化
		if (m_bIsChangeFOV) {
			// Uses a fixed factor of 3, unlike the caller-set factor of the view change above.
			mCamera.fieldOfView = Mathf.Lerp (mCamera.fieldOfView, m_fFOV, Time.deltaTime * 3.0f);
			if (Mathf.Abs (mCamera.fieldOfView - m_fFOV) < 0.05f) {
				m_bIsChangeFOV = false;
			}
		}
	}

	/// <summary>
	/// 获取摄像机相较于人物位置的偏角
	/// </summary>
	/// <returns></returns>
	public Vector3 GetLookTargetAngle() {
		
		// The returned angle is in the parent's local space and needs mSmoothFollow.target to be
		// set.
		Vector3 tempCurCameraAngel = mCameraParent.transform.localEulerAngles;		//保存当前摄像机的偏角
		mCameraParent.transform.LookAt (mSmoothFollow.target);						//让摄像机看向人物位置
		Vector3 tempLookTargetAngle = mCameraParent.transform.localEulerAngles;		//先的到摄像机看向人物的位置
		mCameraParent.transform.localEulerAngles = tempCurCameraAngel;				//将摄像机朝向偏角还原
		return tempLookTargetAngle;													//返回计算的偏角
	}

	/// <summary>
	/// 设置摄像机是否朝向人物
	/// </summary>
	/// <param name="_b"></param>
	public void SetIsLookAt(bool _b) {
		m_bIsLookTarget = _b;
	}

	/// <summary>
	/// 重置摄像机位置
	/// </summary>
	public void ResetCameraPos() {

		// Snaps back instantly and cancels any eased move. Field of view and shake are left as
		// they are.
		mCameraParent.transform.localPosition = Vector3.zero;
		mCameraParent.transform.localEulerAngles = mCameraAngle;
		m_bStartCameraEffMove = false;

	}

	/// <summary>
	/// 重置摄像机受缓慢移动
	/// </summary>
	/// <param name="_time">移动的速度</param>
	public void ResetCameraMove(float _time = 3) {
		
		// Eases back to the local origin and the Awake angle. For example, DelayCamera in
		// SEHGameBeginManage passes multiple 3.
		StartCameraMove (true, Vector3.zero, true, mCameraAngle, _time);
	}

	/// <summary>
	/// 摄像机受开始移动特效
	/// </summary>
	/// <param name="_pos">>目标点</param>
	/// <param name="_angel">目标角度</param>
	public void StartCameraMove(bool _movePos, Vector3 _pos, bool _moveAngle, Vector3 _angel, float _timeMultiple = 1) {

		// Replaces any move in progress. Passing false for one part leaves that part where it is
		// while the other eases.
		mCameraEffMovePos = _pos;
		mCameraEffMoveAngle = _angel;
		m_fTimeMultiple = _timeMultiple;
		m_bIsCameraMovePos = _movePos;
		m_bIsCameraMoveAngle = _moveAngle;
		m_bStartCameraEffMove = true;
	}


	/// <summary>
	/// 设置摄像机视野
	/// </summary>
	/// <param name="viewValue"></param>
	/// <param name="time"></param>
	public void StartSetCameraFieldView(float viewValue, float time = 1f)
	{
		mCameraViewValue = viewValue;
		m_fViewTimeMultiple = time;
		mIsChangeCameraView = true;
		m_bIsChangeFOV = false;
	}

	/// <summary>
	/// 关闭摄像机受移动特效
	/// </summary>
	public void CloseCameraMove() {
		m_bStartCameraEffMove = false;
	}

	/// <summary>
	/// 开始摄像机晃动
	/// </summary>
	public void StarCameraShake(CameraShakeType _type) {
		// Col and Die do nothing. FlySky sets looping shakes with 0.1 x-values on both axes.
		// SpeedUp plays once, with 0.3 on X and 0.2 on Y, using the same key curve for both.
		switch (_type) {
		case CameraShakeType.Col:
			break;
		case CameraShakeType.Die:
			break;
		case CameraShakeType.FlySky:
			mHangCameraShake.pCameraShakeX.SetData (CameraShake.PlayType.Loop, new Vector3 (0.1f, 0, 0.0f), 
			                                        new AnimationCurve (new Keyframe[]{new Keyframe (0.0f, 0.4f), new Keyframe (0.06f, -0.4f), 
					new Keyframe (0.12f, 0.4f), new Keyframe (0.20f, -0.4f), new Keyframe (0.25f, 0.4f)}));
			mHangCameraShake.pCameraShakeY.SetData (CameraShake.PlayType.Loop, new Vector3 (0.1f, 0, 0.0f), 
			                                        new AnimationCurve (new Keyframe[]{new Keyframe (0.0f, 0.4f), new Keyframe (0.06f, -0.4f), 
					new Keyframe (0.12f, 0.4f), new Keyframe (0.20f, -0.4f), new Keyframe (0.25f, 0.4f)}));
			break;
		case CameraShakeType.SpeedUp:
			mHangCameraShake.pCameraShakeX.SetData (CameraShake.PlayType.Once, new Vector3 (0.3f, 0, 0.0f), 
			                                        new AnimationCurve (new Keyframe[]{new Keyframe (0.0f, 0.5f), new Keyframe (0.05f, -0.5f),
					new Keyframe (0.12f, 0.4f), new Keyframe (0.16f, -0.3f), new Keyframe (0.25f, 0.2f)}));
			mHangCameraShake.pCameraShakeY.SetData (CameraShake.PlayType.Once, new Vector3 (0.2f, 0, 0.0f), 
			                                        new AnimationCurve (new Keyframe[]{new Keyframe (0.0f, 0.5f), new Keyframe (0.05f, -0.5f),
					new Keyframe (0.12f, 0.4f), new Keyframe (0.16f, -0.3f), new Keyframe (0.25f, 0.2f)}));
			break;
		}
	}

	/// <summary>
	/// 开始镜头模糊
	/// </summary>
	public void StartCameraVague(float _value) {
	}

	/// <summary>
	/// 重置镜头受模糊
	/// </summary>
	public void ResetCameraVague() {
	}

	/// <summary>
	/// 获取当前的摄像机的位置信息
	/// </summary>
	/// <returns>The cur camera transform data.</returns>
	public Vector3[] GetCurCameraTransformData() {
		// Holds world position, world euler angles and local scale in that order, the layout
		// SetCameraTransformData reads.
		Vector3[] tempData = new Vector3[3];

		tempData [0] = mCameraParent.transform.position;
		tempData [1] = mCameraParent.transform.eulerAngles;
		tempData [2] = mCameraParent.transform.localScale;
		return tempData;
	}

	/// <summary>
	/// 设置摄像机的位置信息
	/// </summary>
	/// <param name="_data">Data.</param>
	public void SetCameraTransformData(Vector3[] _data) {

		// Needs at least three elements, in the order GetCurCameraTransformData writes them.
		mCameraParent.transform.position = _data [0];
		mCameraParent.transform.eulerAngles = _data [1];
		mCameraParent.transform.localScale = _data [2];
	}

	public void ShowSpeedLine4Eff(bool _isShow, Vector3 _pos = new Vector3()) {
	}

	public void ShowSpeedLine3Eff(bool _isShow, Vector3 _pos = new Vector3()) {
		//point 2
		
		if (m_gSpeedLineEff3 == null) {
			// Created once, on the first call, and parented to this object rather than the camera
			// parent. After that it is only shown, hidden or moved. A first call with _isShow
			// false still creates it.
			m_gSpeedLineEff3 = SEHEffectManage.Instance.CreateEffect("EUI_00_03", SEHEffectType.Game);
			m_gSpeedLineEff3.transform.parent = this.transform;
			m_gSpeedLineEff3.transform.localPosition = _pos;
			m_gSpeedLineEff3.transform.localEulerAngles = Vector3.zero;
		}
		
		if (_isShow) {
			m_gSpeedLineEff3.SetActive(true);
			m_gSpeedLineEff3.transform.localPosition = _pos;
		} else {
			m_gSpeedLineEff3.SetActive(false);
		}
	}

	public void ShowSpeedLine2Eff(bool _isShow, Vector3 _pos = new Vector3()) {
		//point 2
		
		if (m_gSpeedLineEff2 == null) {
			// Follows the same create-once pattern as ShowSpeedLine3Eff, with a different effect
			// name.
			m_gSpeedLineEff2 = SEHEffectManage.Instance.CreateEffect("EUI_00_02", SEHEffectType.Game);
			m_gSpeedLineEff2.transform.parent = this.transform;
			m_gSpeedLineEff2.transform.localPosition = _pos;
			m_gSpeedLineEff2.transform.localEulerAngles = Vector3.zero;
		}
		
		if (_isShow) {
			m_gSpeedLineEff2.SetActive(true);
			m_gSpeedLineEff2.transform.localPosition = _pos;
		} else {
			m_gSpeedLineEff2.SetActive(false);
		}
	}

	public void ShowSpeedLine1Eff(bool _isShow) {
	}

	public void ShowAwardSpaceSpeedLine(bool _isShow) {
		//point 1
		
		if (m_gAwardSpaceSpeedLine == null) {
			// Parented to the camera parent at its origin, so it follows that parent's eased
			// moves.
			m_gAwardSpaceSpeedLine = SEHEffectManage.Instance.CreateEffect("EUI_00_09", SEHEffectType.Game);
			m_gAwardSpaceSpeedLine.transform.parent = mCameraParent.transform;
			m_gAwardSpaceSpeedLine.transform.localPosition = Vector3.zero;
			m_gAwardSpaceSpeedLine.transform.localEulerAngles = Vector3.zero;
		}
		
		if (_isShow) {
			m_gAwardSpaceSpeedLine.SetActive(true);
		} else {
			m_gAwardSpaceSpeedLine.SetActive(false);
		}
	}

	public void ResetShake() {
		// Stops both shake axes set by StarCameraShake.
		mHangCameraShake.pCameraShakeX.Stop ();
		mHangCameraShake.pCameraShakeY.Stop ();
	}

	public void SetCameraHeight(float _y = 0) {
		// Starts SmoothFollow's 30-step snap of height to the target.
		pSmoothFollow.SetMomentWantedHeight ();
		
	}

	public void SetFOV(float _fov) {
		// Eases the field of view to _fov with factor 3 and cancels any StartSetCameraFieldView
		// ease.
		m_bIsChangeFOV = true;
		mIsChangeCameraView = false;
		m_fFOV = _fov;
	}

	public void ResetFOV() {
		m_bIsChangeFOV = true;
		mIsChangeCameraView = false;
		// The target is the field of view read in Awake.
		m_fFOV = m_fCurFOV;
	}

	public void ColWallShake() {
	}
}
