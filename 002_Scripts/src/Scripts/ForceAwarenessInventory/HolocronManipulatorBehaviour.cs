/*
 * Lets a held touch or left mouse press rotate the assigned cube transform. Each frame, Update
 * gets a screen point from IsTouchPointSet, projects it onto a plane through the cube, and crosses
 * the offset from the cube's centre with Vector3.forward to get the rotation axis. Example: a
 * touch one unit to the right gives an offset of (1,0,0), and crossing it with (0,0,1) yields
 * (0,-1,0), so the cube spins about the downward axis.
 */
using UnityEngine;

namespace Scripts.ForceAwarenessInventory { 
    public class HolocronManipulatorBehaviour : MonoBehaviour
    {
        [SerializeField] Transform _holocronCube;
        Vector2 _touchPoint;
        /// <summary>
        /// Degrees per second passed to RotateAround. With 30 at 60 fps, the cube turns 0.5 degrees
        /// per frame.
        /// </summary>
        [SerializeField] float _rotationRate = 30;
        // Update is called once per frame
        void Update()
        {
            //See if they've put their finger on the cube!
            if (IsTouchPointSet())
            {
                //get world space of that point!
                Vector3 worldPosition = GetWorldSpaceTouchPosition();

                //determine local position
                Vector3 localposition = worldPosition - _holocronCube.transform.position;

                //Cross product with back vector
                Vector3 rotationAxis = Vector3.Cross(localposition, Vector3.forward);

                //rotate around that access with max rate!
                _holocronCube.transform.RotateAround(_holocronCube.transform.position, rotationAxis, _rotationRate * Time.deltaTime); //http://mathworld.wolfram.com/CrossProduct.html
            }
        }

        bool IsTouchPointSet()
        {
            bool touchSet = false;
            // A first touch takes priority over the mouse. Either one stores its screen position
            // in _touchPoint for the projection step.
            if (Input.touches.Length > 0)
            {
                Touch touch = Input.touches[0];
                _touchPoint = touch.position;
                touchSet = true;
            }
            else if (Input.GetMouseButton(0) == true)
            {
                _touchPoint = Input.mousePosition;
                touchSet = true;
            }
            return touchSet;
        }

        Vector3 GetWorldSpaceTouchPosition()
        {
            Vector3 worldPosition = Vector3.zero;

            Ray ray = Camera.main.ScreenPointToRay(_touchPoint);
            // The plane faces along -Z through the cube's centre, so the touch ray meets it at the
            // cube's depth. If Raycast fails, the method returns Vector3.zero, and the offset then
            // becomes the negated cube position.
            Plane passThroughPlane = new Plane(-Vector3.forward, _holocronCube.transform.position);

            float distance;
            if (passThroughPlane.Raycast(ray, out distance))
            {
                worldPosition = ray.GetPoint(distance);
            }

            return worldPosition;
        }
    }
}
