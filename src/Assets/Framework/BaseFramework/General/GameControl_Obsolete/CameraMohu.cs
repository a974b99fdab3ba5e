/*
 * A Unity component that stores one public float, editable in the Inspector.
 */
using UnityEngine;

// 镜头模糊(径向模糊的采样距离), 只保存参数
public class CameraMohu : MonoBehaviour {
	public float _fSampleDist;
}
