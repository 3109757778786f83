/*
 * Each frame, keeps this object at the body's position raised by 0.05 units; _body must be
 * assigned in the inspector.
 */
using UnityEngine;

namespace Drive.ModelControl
{
    class HeadAttachmentBehaviour : MonoBehaviour
    {
        [SerializeField]
        private Transform _body;


        private void Update()
        {
            Vector3 position = new Vector3(0, transform.position.y, 0);
            position.x = _body.position.x;

            position.y = _body.position.y + 0.05f;


            position.z = _body.position.z;
            transform.position = position;
        }

    }
}
