/*
 * ActiveShowEffect turns every object in showEffObj on or off together.
 */
using UnityEngine;

public class SEHUIPlayer : MonoBehaviour
{
    public GameObject[] showEffObj;

    public void ActiveShowEffect(bool _active)
    {
        for (int i = 0; i < showEffObj.Length; i++)
        {
            showEffObj[i].SetActive(_active);
        }
    }
}
