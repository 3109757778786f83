/*
 * Keeps a stack of labeled back actions and runs the top one when Escape, which Unity reports for
 * the Android back button, is released after a press. With an empty stack, it runs the default
 * listener if one is set. Popping removes the entry, so each registered action runs once unless it
 * is registered again.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace UI
{
    public class AndroidBackStackBehaviour : SingletonBehaviour<AndroidBackStackBehaviour>, ILabeledActionListenable
    {
        #region public

        /// <summary>
        /// Keeps at most one entry per label. If the label is on top, its action is replaced; if
        /// the label is deeper, nothing changes; otherwise a new entry is pushed. With B on top of
        /// A, adding B swaps B's action, adding A is ignored and adding C pushes C.
        /// </summary>
        public void AddLabeledAction(string label, Action action)
        {
            var nameFound = false;
            foreach (var lAction in _labeledActions)
            {
                if (lAction.Label == label)
                {
                    nameFound = true;
                    break;
                }
            }

            var item = new LabeledAction()
            {
                Label = label,
                Action = action
            };
            if (nameFound && _labeledActions.Peek().Label == label)
            {
                _labeledActions.Pop();
                _labeledActions.Push(item);
            }
            else if (nameFound == false)
            {
                _labeledActions.Push(item);
            }

            Debug.Log("AndroidBackStackBehaviour + Adding action to back stack, count: " + _labeledActions.Count);
        }

        public Action PopAction()
        {
            // Returns null on an empty stack instead of throwing.
            var lAction = _labeledActions.Count > 0 ? _labeledActions.Pop() : null;

            Debug.Log("AndroidBackStackBehaviour + Popping action from backstack, new count: " + _labeledActions.Count);

            return lAction != null ? lAction.Action : null;
        }

        public void SetDefaultActionListener(Action action)
        {
            _defaultListener = action;
        }

        public void ClearStack()
        {
            Debug.Log("AndroidBackStackBehaviour + Clearing stack");
            _labeledActions.Clear();
        }

        #endregion

        #region non-public

        private class LabeledAction
        {
            public string Label { get; set; }
            public Action Action { get; set; }
        }

        private Action _defaultListener;

        private bool _backKeyPressed;

        private Stack<LabeledAction> _labeledActions = new Stack<LabeledAction>();

        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape) == true)
            {
                // The press is recorded, so a release counts only after a press this object has
                // seen.
                _backKeyPressed = true;
            }
            else if (Input.GetKeyUp(KeyCode.Escape) == true && _backKeyPressed == true)
            {
                _backKeyPressed = false;

                if (_labeledActions.Count > 0)
                {
                    var action = _labeledActions.Pop();
                    Debug.Log("AndroidBackStackBehaviour + Popping top action, count: " + _labeledActions.Count + ", Action name: " + action.Label);
                    // The entry is popped before its action runs, so an action that registers its
                    // label again pushes a fresh entry.
                    action.Action.Invoke();
                }
                else
                {
                    Debug.Log("AndroidBackStackBehaviour + No actions. Invoking default action");
                    if (_defaultListener != null)
                    {
                        _defaultListener.Invoke();
                    }
                }
            }
        }

        #endregion
    }
}
