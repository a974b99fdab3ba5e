/*
 * Coin component with empty Update and OnTriggerEnter, so it reacts to nothing.
 */
using UnityEngine;

public class SEHPointCoin : MonoBehaviour {

	void Update () {
		
	}

	void OnTriggerEnter(Collider other) {
	}
}
