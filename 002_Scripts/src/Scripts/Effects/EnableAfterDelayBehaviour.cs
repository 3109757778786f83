/*
 * Activates a target object a set number of seconds after this component awakes; WaitForSeconds
 * counts scaled time.
 */
using System.Collections;
using UnityEngine;

namespace Scripts.Effects
{
    public class EnableAfterDelayBehaviour : MonoBehaviour
    {
        [SerializeField]
        float _delay;

        [SerializeField]
        GameObject _gameObject;

        void Awake()
        {
            StartCoroutine("DelayEnable");
        }

        IEnumerator DelayEnable()
        {
            yield return new WaitForSeconds(_delay);
            _gameObject.SetActive(true);
        }
    }
}
