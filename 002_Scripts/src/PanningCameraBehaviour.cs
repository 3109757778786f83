/*
 * Pans this transform toward requested points. With _movingWorldInsteadOfCamera set, it moves the
 * world the opposite way instead. MoveToPosition and MoveInDirection work out a target, pick a
 * DistanceCurve for the trip and hand both to StartNewMove. Update then advances the elapsed time
 * each frame and raises FinishedMove when the move runs out.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class PanningCameraBehaviour : MonoBehaviour
{

    [SerializeField] private bool _movingWorldInsteadOfCamera;

    private Vector3 _startPosition;
    private Vector3 _targetPosition;

    /// <summary>
    /// Keep sorted by ascending Distance. Both GetMoveCurve overloads scan from the end and take
    /// the first entry not longer than the trip.
    /// </summary>
    [SerializeField] private List<DistanceCurve> _curves = new List<DistanceCurve>() { new DistanceCurve() };
    private DistanceCurve _moveCurve;

    private float _moveTimeElapsed;

    [SerializeField] private float _nearDistance = 10.0f;

    public class FinishedMoveArgs : EventArgs
    {
        public FinishedMoveArgs(Vector3 position)
        {
            this.Position = position;
        }

        public Vector3 Position { get; private set; }
    }

    public event EventHandler<FinishedMoveArgs> FinishedMove;

    public bool IsMoving
    {
        // False for a null curve or a MoveTime of zero or less, so an instant snap never shows as
        // moving.
        get { return _moveCurve != null && 0 < _moveCurve.MoveTime && _moveTimeElapsed <= _moveCurve.MoveTime; }
    }

    private Vector3 Position {
        get { return transform.localPosition; }
        set {
            transform.localPosition = value;
        }
    }
        
    void Awake () {

        //There should be a default curve at 0 distance
        if (_curves.Count == 0 || _curves[0].Distance > 0.0f) {
            Debug.LogError("Curves should always start with an entry with 0 distance");
            // A fresh DistanceCurve has Distance 0 and MoveTime 1, giving the lookups a fallback
            // at index 0.
            _curves.Insert(0, new DistanceCurve());
        }
    }

    void Update () {
        if (IsMoving) {
            _moveTimeElapsed += Time.deltaTime;
         
            // percentMove can pass 1 on the last frame, but Vector3.Lerp clamps it, so the move
            // ends exactly on the target. The motion is linear in time.
            var percentMove = _moveTimeElapsed / _moveCurve.MoveTime;
            var adjustedPosition = Vector3.Lerp(_startPosition, _targetPosition, percentMove);
            Position = adjustedPosition;

            // Fires only on the frame a running move ends. Moves that snap inside StartNewMove
            // raise no FinishedMove.
            if (!IsMoving && FinishedMove != null) {
                FinishedMove.Invoke(this, new FinishedMoveArgs(Position));
            }
        }
    }

    public bool IsPositionNearScreenCenter(Vector3 localPosition) {
        localPosition = ScalePosition(localPosition);

        if (_movingWorldInsteadOfCamera) {
            localPosition = -localPosition;
        }
        // Only x and y count. A scaled target at 6,8 seen from 0,0 is 10 away, which passes the
        // default _nearDistance of 10.
        localPosition.z = Position.z;
        return (localPosition - Position).magnitude <= _nearDistance;
    }

    public void MoveToPosition(Vector3 localPosition)
    {
        localPosition = ScalePosition(localPosition);

        var currentPosition = Position;
        if (_movingWorldInsteadOfCamera)
        {
            localPosition = -localPosition;
        }
        localPosition.z = currentPosition.z;

        var moveCurve = GetMoveCurve(currentPosition, localPosition);
        StartNewMove(localPosition, moveCurve);
    }
    /// <summary>
    /// The direction is normalized before z is zeroed and not again after. A direction of 0,1,1
    /// therefore moves only about 212 of the default 300, and the target is not scaled.
    /// </summary>
    public void MoveInDirection(Vector3 direction, float distance = 300)
    {
        direction.Normalize();
        if (distance > 0.0f)
        {
            //Squash any z movement
            direction.z = 0.0f;

            if (_movingWorldInsteadOfCamera)
            {
                direction = direction * -1;
            }

            var callerPosition = Position;
            var localPosition = callerPosition + (direction * distance);
            var moveCurve = GetMoveCurve(distance);
            StartNewMove(localPosition, moveCurve);
        }
    }

    private void StartNewMove(Vector3 targetPosition, DistanceCurve moveCurve)
    {

        // The move starts from wherever the transform is now, so a call mid-move replaces the old
        // move without a jump.
        _startPosition = Position;
        _targetPosition = targetPosition;

        _moveCurve = moveCurve;

        _moveTimeElapsed = 0;
            
        if (_moveCurve == null || _moveCurve.MoveTime <= 0.0f)
        {
            Position = _targetPosition;
        }
    }

    private DistanceCurve GetMoveCurve(Vector3 startPosition, Vector3 endPosition)
    {
        // Compares squared lengths to avoid a square root. With distances 0, 100 and 300, a 250
        // trip gives 62500. That fails 90000 but passes 10000, so index 1 is used.
        var squaredDistance = (endPosition - startPosition).sqrMagnitude;
        for (int i = _curves.Count - 1; i >= 0; i--) {
            var distance = _curves[i].Distance;
            if (squaredDistance >= distance * distance) {
                return _curves[i];
            }
        }
        return _curves[0];
    }

    private DistanceCurve GetMoveCurve(float distance) {
        for (int i = _curves.Count - 1; i >= 0; i--) {
            if (distance >= _curves [i].Distance) {
                return _curves[i];
            }
        }
        return _curves[0];
    }

    /// <summary>
    /// Multiplies x and y by localScale and leaves z alone. A scale of 2,2,1 turns 10,5,3 into
    /// 20,10,3.
    /// </summary>
    private Vector3 ScalePosition(Vector3 position) {
        var scale = transform.localScale;
        position.x = scale.x * position.x;
        position.y = scale.y * position.y;

        return position;
    }
}
