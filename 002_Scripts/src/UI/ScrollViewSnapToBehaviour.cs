/*
 * Snaps a ScrollRect to evenly spaced item positions. Initialize measures the content, builds the
 * positions and passes them, with the step size and lerp time, to a snap strategy. Drags are
 * forwarded to the ScrollRect. On drag end the strategy computes a target from position, velocity
 * and direction, and a coroutine then moves the scroll position each frame by asking the strategy
 * for it. Scroll, snap-began, snap-ended and initialized events report progress, and the
 * SetToPosition methods jump or lerp to an index.
 */
using System;
using System.Collections;
using Attributes;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI
{
	public class ScrollViewSnapToBehaviour : MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler, IDraggable, IScrollViewSnapTo, ITouchable
	{
		public event EventHandler<ScrollPositionChangedEventArgs> ScrollPositionChanged;
		public event EventHandler<SnapEventArgs> SnapBegan;
		public event EventHandler<SnapEventArgs> SnapEnded;
		public event EventHandler<EventArgs> Initialized;

		[SerializeField]
		private ScrollRect _scrollRect;

		#region SnapToController
		[SerializeField]
		[Require]
		private SnapToStrategyBehaviour _snapToStrategy;

		public ScrollRect ScrollRect { get { return _scrollRect; } }
		[SerializeField]
		private bool _isVertical = true;
		public bool IsVertical { get { return _isVertical; } }

		[SerializeField]
		private bool _shouldUseVelocityToSnap = true;

		[SerializeField]
		private bool _canInterruptSnapWithDrag = true;

		[SerializeField]
		private float _lerpTime = 0.5f;

		private float[] _positionArray;
		public float[] PositionArray { get { return _positionArray; } }

		protected int _itemCount;
		public int ItemCount { get { return _itemCount; } }

		private float _stepSize;
		public float StepSize { get { return _stepSize; } }

		private float _height;
		private Coroutine _lerpRoutine;

		private int _lastIndex;
		private int _currentIndex;
		/// <summary>
		/// Reads and writes the ScrollRect's normalized position on the configured axis only.
		/// </summary>
		public float CurrentNormalizedPosition { get { return GetNormalizedPosition(); } private set { if (_isVertical){ _scrollRect.verticalNormalizedPosition = value; } else{ _scrollRect.horizontalNormalizedPosition = value; } } }
		private float _totalTime;
		public RectTransform Content { get { return _scrollRect.content; } }
		public int CurrentIndex { get { return _currentIndex; } }

		private DragDirection _direction;
		#endregion

		[SerializeField]
		private int _priority = 100;
		public int Priority { get { return _priority; } set { _priority = value; } }

		[SerializeField]
		private bool _allowMultiTouch = true;


		public bool AllowMultiTouch { get {return _allowMultiTouch;} }

		public bool ScrollingEnabled
		{
			get { return _isVertical ? _scrollRect.vertical : _scrollRect.horizontal; }
			set
			{
				if (_isVertical)
				{
					_scrollRect.vertical = value;
				}
				else
				{
					_scrollRect.horizontal = value;
				}
			}
		}

		private void Start()
		{
			Initialize();
		}

		public void Initialize()
		{
			_height = _isVertical ? _scrollRect.content.rect.height : _scrollRect.content.rect.width;
			_itemCount = _scrollRect.content.childCount;
			_positionArray = new float[_itemCount];
			// With 5 children the step is 1/4 = 0.25; one child or none gives 0.
			_stepSize = GetStepSize();
			_direction = DragDirection.None;

			InitializeSnapToController();
			InitializePositionArray();
			InitializeScrollRectPosition();
			SendInitializedEvent();
		}

		private void InitializeScrollRectPosition()
		{
			// Initialization starts a snap from index 0 toward the strategy's target for the
			// current scroll position.
			_currentIndex = 0;
			CalculateStrategyTargetPosition();
			_lerpRoutine = StartCoroutine(UpdateNormalizedPosition(_lerpTime));
		}

		private float GetStepSize()
		{
			return _itemCount > 1 ? 1.0f/(_itemCount - 1) : 0;
		}

		private void InitializeSnapToController()
		{
			InitializeSnapToStrategyProperties();	
		}

		private void InitializeSnapToStrategyProperties()
		{
			_snapToStrategy.Height = _height;
			_snapToStrategy.StepSize = _stepSize;
			_snapToStrategy.PositionArray = _positionArray;
			_snapToStrategy.CurrentIndex = _currentIndex;
			_snapToStrategy.LerpTime = _lerpTime;
		}

		private void InitializePositionArray()
		{
			for (int i = 0; i < _itemCount; i++)
			{
				// Position i is i × step, so 5 items give 0, 0.25, 0.5, 0.75 and 1.
				_positionArray[i] = i * _stepSize;
			}
		}

		private void SendInitializedEvent()
		{
			if(Initialized != null)
			{
				Initialized(this, EventArgs.Empty);
			}
		}

		public void OnBeginDrag(PointerEventData data)
		{
			SetDirection(data);

			if(_scrollRect.enabled)
			{
				_scrollRect.OnBeginDrag(data);

				EnableInertia();

				StopInterpolation();
			}
		}

		private void SetDirection(PointerEventData data)
		{
			// Direction comes only from the pointer's horizontal delta at drag start; a delta near
			// zero leaves it None.
			if(FloatExtensions.NearlyEqual(data.delta.x, 0f))
			{
				_direction = DragDirection.None;
			}
			else if(data.delta.x > 0f)
			{
				_direction = DragDirection.Positive;
			}
			else
			{
				_direction = DragDirection.Negative;
			}
		}

		private void EnableInertia()
		{
			// The OR only turns inertia on when velocity snapping is enabled; it never turns
			// inertia off here.
			_scrollRect.inertia |= _shouldUseVelocityToSnap;
		}

		private void StopInterpolation()
		{
			// A stopped snap never reaches EndSnap, so no SnapEnded is raised for it, and the
			// strategy keeps any lerp time set by SetToPositionAtIndexWithLerp.
			if (_lerpRoutine != null && _canInterruptSnapWithDrag)
			{
				StopCoroutine(_lerpRoutine);
			}
		}

		public void OnDrag(PointerEventData eventData)
		{
			if(_scrollRect.enabled)
			{
				_scrollRect.OnDrag(eventData);

				UpdateScrollPositionEvent();
			}
		}

		private void UpdateScrollPositionEvent()
		{
			SendScrollPositionChanged();
		}

		private void SendScrollPositionChanged()
		{
			if (ScrollPositionChanged != null)
			{
				ScrollPositionChanged(this, new ScrollPositionChangedEventArgs() { NormalizedPosition = CurrentNormalizedPosition });
			}
		}

		public void OnEndDrag(PointerEventData data)
		{
			if(_scrollRect.enabled)
			{
				_scrollRect.OnEndDrag(data);

				// Inertia is switched off after the ScrollRect ends its drag, so from here only
				// the snap coroutine moves the content.
				_scrollRect.inertia = false;

				CalculateStrategyTargetPosition();

				_lerpRoutine = StartCoroutine(UpdateNormalizedPosition(_lerpTime));
			}
		}

		private void CalculateStrategyTargetPosition()
		{
			_snapToStrategy.NormalizedPosition = CurrentNormalizedPosition;
			_snapToStrategy.DecelerationRate = _scrollRect.decelerationRate;
			_snapToStrategy.CurrentIndex = _currentIndex;
			_snapToStrategy.ClosestIndex = FindNearestPositionIndex(CurrentNormalizedPosition);
			_snapToStrategy.CalculatePositionValues(GetVelocity(), _direction);
		}

		private IEnumerator UpdateNormalizedPosition(float lerpTime)
		{
			BeginSnap();

			// The do-while runs at least one step, so even a lerp time of 0 asks the strategy for
			// a position once; each step waits for the end of the frame.
			do
			{
				UpdateSnap();

				yield return new WaitForEndOfFrame();
			} while (_totalTime < lerpTime);

			EndSnap();
		}

		private void BeginSnap()
		{
			_totalTime = 0;
			// The start position is recorded before the index changes; the new current index is
			// the position nearest the strategy's target.
			_snapToStrategy.StartPosition = CurrentNormalizedPosition;

			SetNextIndex();

			SendSnapBeganEvent();

			DisableScrollRect();
		}

		private void SetNextIndex()
		{
			_lastIndex = _currentIndex;
			_currentIndex = FindNearestPositionIndex(_snapToStrategy.TargetPosition);
		}

		private void UpdateSnap()
		{
			// Elapsed time accumulates from frame time, and the strategy maps it to a position,
			// which is written back to the ScrollRect and reported through ScrollPositionChanged.
			_totalTime += Time.deltaTime;

			CurrentNormalizedPosition = _snapToStrategy.UpdateNormalizedPosition(_totalTime);

			UpdateScrollPositionEvent();
		}

		/// <summary>
		/// Resets the strategy's lerp time, which SetToPositionAtIndexWithLerp may have changed, and
		/// enables the ScrollRect again.
		/// </summary>
		private void EndSnap()
		{
			_snapToStrategy.LerpTime = _lerpTime;

			EnableScrollRect();

			SendSnapEndedEvent();
		}

		/// <summary>
		/// With interruption off the ScrollRect is disabled during the snap, until EndSnap.
		/// </summary>
		private void DisableScrollRect()
		{
			_scrollRect.enabled &= _canInterruptSnapWithDrag;
		}

		private void EnableScrollRect()
		{
			_scrollRect.enabled = true;
		}

		private void SendSnapBeganEvent()
		{
			if (SnapBegan != null)
			{
				SnapBegan(this, new SnapEventArgs { LastSnapIndex = _lastIndex, CurrentSnapIndex = _currentIndex });
			}
		}

		private void SendSnapEndedEvent()
		{
			if(SnapEnded != null)
			{
				SnapEnded(this, new SnapEventArgs{LastSnapIndex = _lastIndex, CurrentSnapIndex = _currentIndex});
			}
		}

		private float GetNormalizedPosition()
		{
			return _isVertical ? _scrollRect.verticalNormalizedPosition : _scrollRect.horizontalNormalizedPosition;
		}

		private float GetVelocity()
		{
			return _isVertical ? _scrollRect.velocity.y : _scrollRect.velocity.x ;
		}

		private int FindNearestPositionIndex(float position)
		{
			float distanceToClosestPosition = float.PositiveInfinity;
			int indexOfClosestPosition = 0;

			for (int i = 0; i < _positionArray.Length; i++)
			{
				float distance = Mathf.Abs(position - _positionArray[i]);

				// Strict less-than keeps the first of equal distances: at 0.125 with positions 0
				// and 0.25 the result is index 0, and 0.6 among 0, 0.25, 0.5, 0.75 and 1 gives
				// index 2. An empty array returns 0.
				if (distance < distanceToClosestPosition)
				{
					distanceToClosestPosition = distance;

					indexOfClosestPosition = i;
				}
			}

			return indexOfClosestPosition;
		}

		public void SetToPositionAtIndex(int index)
		{
			// SnapBegan is raised before the indices change, so its arguments carry the previous
			// pair; SnapEnded then carries the old current index as last and the new index as
			// current. The jump is immediate, with no coroutine.
			SendSnapBeganEvent();

			CurrentNormalizedPosition = _positionArray[index];

			_lastIndex = _currentIndex;
			_currentIndex = index;
			_snapToStrategy.CurrentIndex = index;

			SendSnapEndedEvent();
		}

		public void SetToPositionAtIndexWithLerp(int index, float lerpTime = 0.5f)
		{
			// Does nothing before Initialize or when there are no items.
			if (_positionArray != null && _positionArray.Length > 0)
			{
				// The target is set directly rather than through CalculatePositionValues, and
				// BeginSnap then picks the current index nearest to it; the custom lerp time stays
				// on the strategy until EndSnap restores _lerpTime.
				_snapToStrategy.TargetPosition = _positionArray[index];
				_snapToStrategy.CurrentIndex = index;
				_snapToStrategy.LerpTime = lerpTime;

				_lerpRoutine = StartCoroutine(UpdateNormalizedPosition(lerpTime));	
			}
		}

		public void SetToLastPosition()
		{
			if (_positionArray.Length > 0)
			{
				SetToPositionAtIndex(_positionArray.Length - 1);
			}
		}

		public void SetToLastPositionWithLerp(float lerpTime = 0.5f)
		{
			if (_positionArray.Length > 0)
			{
				SetToPositionAtIndexWithLerp(_positionArray.Length - 1, lerpTime);
			}
		}
	}

	public class ScrollPositionChangedEventArgs : EventArgs
	{
		public float NormalizedPosition;
	}

	public class SnapEventArgs : EventArgs
	{
		public int LastSnapIndex;
		public int CurrentSnapIndex;
	}
}
