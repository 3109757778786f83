/*
 * Rotates the object to 90° on Z over four seconds while its AudioSource plays. If _interrupt
 * becomes set, it switches to rotating back to zero.
 */
using System.Collections;
using UnityEngine;

namespace Scripts.Effects
{
  public class LockTurner : MonoBehaviour
  {
    public bool _interrupt;

    public void StartUnlocking()
    {
      StartCoroutine("Unlock");
    }

    IEnumerator Unlock()
    {
      gameObject.GetComponent<AudioSource>().Play();
      var elapsedTime = 0f;
      var current = transform.rotation.eulerAngles;
      while (elapsedTime < 4f) {

        elapsedTime += Time.deltaTime;
        // The factor is elapsed/4, so after 2 s the rotation is halfway from the starting angles
        // to (0, 0, 90).
        Quaternion target =Quaternion.Euler(Vector3.Lerp(current, new Vector3(0,0,90) , elapsedTime * 0.25f));
        transform.rotation = target;
        // This is checked after each step. When set, the return coroutine starts and this one
        // exits, stopping the sound it started.
        if(_interrupt) {
          StartCoroutine("Reset");
          break;
        }
        yield return null;
      }
      gameObject.GetComponent<AudioSource>().Stop();
    }

    IEnumerator Reset()
    {
      gameObject.GetComponent<AudioSource>().Play();
      var elapsedTime = 0f;
      var current = transform.rotation.eulerAngles;
      while (elapsedTime < 4f) {

        elapsedTime += Time.deltaTime;
        // The factor reaches 1 at 2 s and Vector3.Lerp clamps it, so the lock sits at zero for the
        // last two seconds while the sound keeps playing.
        Quaternion target =Quaternion.Euler(Vector3.Lerp(current, new Vector3(0,0,0) , elapsedTime * 0.5f));
        transform.rotation = target;
        yield return null;
      }
      gameObject.GetComponent<AudioSource>().Stop();

    }
  }
}
