/*
 * Runs work on Unity's main thread: any thread may call Enqueue, and each Update empties the queue
 * under the same lock, invoking delegates in arrival order. The lazily created singleton sits on
 * its own GameObject that survives scene loads, and its destruction raises AppExiting.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Sytavan.Debug;

namespace Sytavan
{

	internal class UnityEventQueue : MonoBehaviour
	{
		#region Static

		private static readonly object InstanceLock = new object();
		
		private static UnityEventQueue _instance;
		
		#endregion
		
		#region Delegates
		
		public delegate void UnityEvent();
		
		#endregion
		
		#region Fields
		
		private readonly Queue<UnityEvent> _queue = new Queue<UnityEvent>();

		#endregion
		
		#region Events
		
		public event EventHandler<EventArgs> AppExiting;

		#endregion
		
		#region Properties

		public static UnityEventQueue Instance
		{
			get
			{
				lock(InstanceLock)
				{
					if(_instance == null) {
						var go = new GameObject {name = typeof(UnityEventQueue).ToString()};
						
						_instance = go.AddComponent<UnityEventQueue>();
					}

					return _instance;
				}
			}
		}

		#endregion

		#region Methods
		
		void Awake()
		{
			DontDestroyOnLoad(gameObject);
		}
		
		void Update()
		{
			lock(_queue) {
				while(_queue.Count > 0)
				{
					var unityEvent = _queue.Dequeue();
					
					// Callbacks run while the lock is held, so an Enqueue from another thread
					// waits until the queue is empty.
					unityEvent();
				}
			}
		}

		void OnDestroy()
		{
			if (AppExiting != null)
				AppExiting(this, EventArgs.Empty);
		}

		public void Enqueue(UnityEvent e)
		{
			lock(_queue) {
				_queue.Enqueue(e);
			}
		}
		
		#endregion
	}
}
