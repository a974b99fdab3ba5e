/// <summary>
/// SEHGameData 游戏中各个数据
/// </summary>
public class SEHGameData {
	/// <summary>
	/// Created on the first Instance access. After Release, the next access builds a fresh object
	/// with every counter at zero.
	/// </summary>
	private static SEHGameData mInstance = null;
	public static SEHGameData Instance {
		get {
			if (mInstance == null) {
				mInstance = new SEHGameData();
			}
			return mInstance;
		}
	}

	public float pScore {		//得分 
		get;
		set;
	}
	public int pCoin {			//金币数	
		get;
		set;
	}
	public int pSurpassNPCCount {			
		get;
		set;
	}
	public float pDistance {			//距离	
		get;
		set;
	}
	public int pColSideCount {		//碰路肩次数	
		get;
		set;
	}
	public int pFlySkyCount {		//飞次数	
		get;
		set;
	}
	public int pSlideCount {		//滑次数	
		get;
		set;
	}
	public int pAccelerateCount {		//火箭加速次数	
		get;
		set;
	}
	public int pRideElephantCount {		//出动大象次数	
		get;
		set;
	}
	public int pRideCannonDis {	//火箭加速距离
		get;
		set;
	}

	/// <summary>
	/// 释放单例
	/// </summary>
	public void Release() {
		// Only drops the static reference. Code still holding the old object keeps its values.
		mInstance = null;
	}
}
