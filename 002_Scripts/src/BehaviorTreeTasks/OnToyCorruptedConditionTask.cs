/*
 * Becomes true for one check after the connection adapter raises ToyCorrupted. OnEnable subscribes
 * through a lazily cached singleton adapter. The handler latches a flag, and OnCheck returns it
 * through a reset that allows only one true result per event.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using Scripts.Connection;
using Scripts.Connection.Behaviours;
using UnityEngine;
using Scripts.AppFlow.Behaviours;
using System;
using ModulePresentationV2;

namespace BehaviorTreeTasks {

    [Category("Sytavan Conditions")]
    public class OnToyCorruptedConditionTask : ConditionTask {

        bool _returnValue = false;
        bool _trueOnce = false;

        private IConnectionAdapter _connectionAdapter;

        /// <summary>
        /// Toy connection adapter.
        /// </summary>
        private IConnectionAdapter ConnectionAdapter
        {
            get
            {
                // Cached after the first lookup, so repeated OnEnable calls use the same adapter
                // instance.
                if (_connectionAdapter == null)
                {
                    _connectionAdapter = SingletonBehaviour<AbstractConnectionAdapterBehaviour>.Instance;
                }

                return _connectionAdapter;
            }
        }

        protected override void OnEnable()
        {
            ConnectionAdapter.ToyCorrupted += ConnectionAdapter_ToyCorrupted;
        }

        void ConnectionAdapter_ToyCorrupted(object sender, System.EventArgs e)
        {
            _returnValue = true;
        }

        protected override bool OnCheck()
        {
            ResetReturnValue();
            return _returnValue;
        }

        /// <summary>
        /// Example: after a corrupted event, the checks return true, then false, then false, until
        /// another event arrives.
        /// </summary>
        void ResetReturnValue()
        {
            if (_trueOnce)
            {
                _returnValue = false;
            }

            _trueOnce = _returnValue;
        }
    }
}
