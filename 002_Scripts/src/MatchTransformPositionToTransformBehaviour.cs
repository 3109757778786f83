/*
 * Every frame copies the lead transform's world position onto the follower, one axis at a time.
 * Each enabled axis takes the lead's coordinate and each disabled axis keeps the follower's
 * current one. With all three flags off, the follower is rewritten with its own position and does
 * not move.
 */
using UnityEngine;

public class MatchTransformPositionToTransformBehaviour : MonoBehaviour
{
    [SerializeField]
    private Transform _lead;

    [SerializeField]
    private Transform _follower;

    /// <summary>
    /// When true, the follower's x tracks the lead; the y and z flags below work the same way.
    /// </summary>
    [SerializeField]
    private bool _x = true;

    [SerializeField]
    private bool _y = true;

    [SerializeField]
    private bool _z = true;

    private void Update()
    {
        _follower.position = GetPosition();
    }

    private Vector3 GetPosition()
    {
        float x = GetX();
        float y = GetY();
        float z = GetZ();
        var position = new Vector3(x, y, z);

        return position;
    }


    private float GetX()
    {
        float x;

        if (_x)
        {
            x = _lead.position.x;
        }
        else
        {
            x = _follower.position.x;
        }

        return x;
    }

    private float GetY()
    {
        float y;

        if (_y)
        {
            y = _lead.position.y;
        }
        else
        {
            y = _follower.position.y;
        }

        return y;
    }

    private float GetZ()
    {
        float z;

        if (_z)
        {
            z = _lead.position.z;
        }
        else
        {
            z = _follower.position.z;
        }

        return z;
    }
}
