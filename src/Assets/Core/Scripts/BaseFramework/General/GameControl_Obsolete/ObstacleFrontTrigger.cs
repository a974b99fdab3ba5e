/*
 * Kills the player when a collider enters this trigger. Plain obstacles stop the run and shake the
 * camera. Colliders tagged Car or HeadCar have their ObstacleBaseCollider call RecycleParent and
 * send the player flying with that collider's hit value.
 */
using UnityEngine;

public class FrontTrigger : MonoBehaviour {
	void OnTriggerEnter(Collider other) {
		if (SEHCharacterManager.Instance.pPlayer == null) {
			return;
		}
		
		//保险
		if (other.gameObject.layer == (int)ELayers.Ignore && !SEHCharacterManager.Instance.pPlayer.pCharacterLogic.IsPlayerDie()) {
			Die(other);
		}
	}

	private void Die(Collider other) {
		
		//猫
		if (other.transform.tag != "Car" && other.transform.tag != "HeadCar")
		{
			//停止摄像机的跟跑
			SEHCharacterManager.Instance.pPlayer.pCharacterLogic.Die(null, EDieType.Stop);
			SEHCameraManage.Instance.StarCameraShake (CameraShakeType.SpeedUp);
		} else {	//车
			//返回父目录资源、飞天、震动
			ObstacleBaseCollider temp = other.GetComponent<ObstacleBaseCollider>();
			if (temp != null)
			{
				temp.RecycleParent();
				SEHCharacterManager.Instance.pPlayer.pCharacterLogic.Die(null, EDieType.Fly, temp.ObHitValue);
				SEHCharacterManager.Instance.pPlayer.pCharacterLogic.CreateObstacleBombEff();
			}
			else
			{
				Debug.LogError ("碰撞空啊");
			}
		}
	}

}
