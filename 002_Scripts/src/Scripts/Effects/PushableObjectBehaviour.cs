/*
 * Marks an object as pushable and makes sure it has a Rigidbody.
 */
using UnityEngine;
namespace Scripts.Effects
{
    [RequireComponent(typeof(Rigidbody))]
  public class PushableObjectBehaviour : MonoBehaviour
  {
    public PushableObjectBehaviour()
    {
    }
  }
}
