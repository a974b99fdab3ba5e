/*
 * MonoBehaviour that stores a level difficulty as an enum and maps it to and from the numbers 0, 1
 * and 2.
 */
using UnityEngine;
using System.Collections.Generic;

public class SEHLevelDifficultyData : MonoBehaviour
{
    public enum DifficultyType
    {
        One,
        Two,
        Three,
    }

    public DifficultyType mDifficultyType;

	static Dictionary<string, int> dr;

	/// <summary>
	/// 难度类型 枚举转换为数字类型
	/// </summary>
	public int TypeToID()
	{
		int mID = 0;
		switch(mDifficultyType)
		{
		case DifficultyType.One:
			mID = 0;
		break;

		case DifficultyType.Two:
			mID = 1;
			break;

		case DifficultyType.Three:
			mID = 2;
			break;
		}
		return mID;
	}

	/// <summary>
	/// 通过难度字符串 转换为难度类型
	/// </summary>
	/// <param name="_id">Identifier.</param>
	public void IDtoType(string _id)
	{
		// Only "0", "1" and "2" are matched; any other string, null included, leaves
		// mDifficultyType unchanged.
		switch(_id)
		{
		case "0":
			mDifficultyType = DifficultyType.One;
			break;

		case "1":
			mDifficultyType = DifficultyType.Two;
			break;

		case "2":
			mDifficultyType = DifficultyType.Three;
			break;
		}
	}
}
