// Stand-in for the visual-scripting plug-in's tasks (NodeCanvas.Framework.Task, ActionTask,
// ActionTask<T>, ConditionTask): the bases of the app's behaviour-tree and state-machine tasks.
// There are no graphs here, so the stand-in adds its own host-facing entry points (each marked as
// such) through which a test or the host drives a task the way a graph would:
//   ActionTask.ExecuteAction(agent, blackboard) once per tick, Stop(), Pause();
//   ConditionTask.CheckCondition(agent, blackboard) once per tick, Disable().
// The first call binds the task: the agent is resolved to the task's agent type (the component of
// that type on the agent's game object when the agent is another component), every null
// BBParameter field is created, and each parameter is bound to the blackboard variable of its name
// (or of its field's name) when the blackboard has one. OnInit then runs once; a non-empty return is
// an initialisation error and the task fails from then on.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using ParadoxNotion.Design;
using UnityEngine;

namespace NodeCanvas.Framework
{
    public abstract class Task
    {
        private Component _agentInput;
        private Component _agent;
        private IBlackboard _blackboard;
        private bool _bound;
        private bool _initialized;
        private string _initError;
        private TaskEventForwarder _forwarder;

        /// <summary>The component the task acts on, of the task's agent type when it has one.</summary>
        public Component agent
        {
            get { return _agent; }
        }

        /// <summary>The type the agent must be; null when any agent (or none) will do.</summary>
        public virtual Type agentType
        {
            get { return null; }
        }

        public IBlackboard blackboard
        {
            get { return _blackboard; }
        }

        /// <summary>The [Name] given to the task's class, else the class name.</summary>
        public string name
        {
            get
            {
                var nameAttribute = (NameAttribute)Attribute.GetCustomAttribute(GetType(), typeof(NameAttribute));
                return nameAttribute != null ? nameAttribute.name : GetType().Name;
            }
        }

        /// <summary>The one-line summary a graph editor would show.</summary>
        protected virtual string info
        {
            get { return name; }
        }

        /// <summary>Runs once, before the first execution or check. Null means success.</summary>
        protected virtual string OnInit()
        {
            return null;
        }

        /// <summary>
        /// Binds to the agent and blackboard (again when either changed since the last call), then
        /// runs OnInit the first time. False when the agent does not fit or OnInit failed.
        /// </summary>
        internal bool Prepare(Component agentInput, IBlackboard blackboardInput)
        {
            if (!_bound || !ReferenceEquals(agentInput, _agentInput) || !ReferenceEquals(blackboardInput, _blackboard))
            {
                var resolved = ResolveAgent(agentInput);
                if (agentType != null && resolved == null)
                {
                    Debug.LogError(string.Format("Task {0} needs an agent of type {1}", GetType().Name, agentType.Name));
                    return false;
                }

                _agentInput = agentInput;
                _agent = resolved;
                _blackboard = blackboardInput;
                BindParameters();
                HookEventReceivers();
                _bound = true;
            }

            if (!_initialized)
            {
                _initialized = true;
                _initError = "OnInit threw an exception";
                _initError = OnInit();
                if (_initError == string.Empty)
                {
                    _initError = null;
                }

                if (_initError != null)
                {
                    Debug.LogError(string.Format("Task {0} failed to initialise: {1}", GetType().Name, _initError));
                }
            }

            return _initError == null;
        }

        /// <summary>
        /// Calls the task's own method named after an engine message that [EventReceiver] lists,
        /// logging an exception from it as the engine does.
        /// </summary>
        internal void ReceiveMessage(string message, object argument)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var type = GetType(); type != null && type != typeof(Task); type = type.BaseType)
            {
                foreach (var method in type.GetMethods(flags))
                {
                    if (method.Name != message || method.GetParameters().Length > 1)
                    {
                        continue;
                    }

                    try
                    {
                        method.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { argument });
                    }
                    catch (TargetInvocationException exception)
                    {
                        Debug.LogException(exception.InnerException);
                    }

                    return;
                }
            }
        }

        private Component ResolveAgent(Component agentInput)
        {
            if (agentInput == null || agentType == null || agentType.IsInstanceOfType(agentInput))
            {
                return agentInput;
            }

            return agentInput.GetComponent(agentType);
        }

        private void BindParameters()
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var type = GetType(); type != null && type != typeof(Task); type = type.BaseType)
            {
                foreach (var field in type.GetFields(flags))
                {
                    if (!typeof(BBParameter).IsAssignableFrom(field.FieldType))
                    {
                        continue;
                    }

                    var parameter = (BBParameter)field.GetValue(this);
                    if (parameter == null)
                    {
                        if (field.FieldType.IsAbstract)
                        {
                            continue;
                        }

                        parameter = (BBParameter)Activator.CreateInstance(field.FieldType);
                        field.SetValue(this, parameter);
                    }

                    parameter.Bind(_blackboard, field.Name);
                }
            }
        }

        private void HookEventReceivers()
        {
            if (_forwarder != null)
            {
                _forwarder.Remove(this);
                _forwarder = null;
            }

            var messages = new List<string>();
            foreach (EventReceiverAttribute receiver in GetType().GetCustomAttributes(typeof(EventReceiverAttribute), true))
            {
                messages.AddRange(receiver.eventMessages);
            }

            if (messages.Count > 0 && _agent != null)
            {
                _forwarder = TaskEventForwarder.Add(_agent.gameObject, this, messages);
            }
        }
    }

    /// <summary>
    /// A task that runs over ticks: OnExecute when it starts, OnUpdate on each later tick, until
    /// EndAction finishes it (calling OnStop). An action that never calls EndAction keeps running.
    /// </summary>
    public abstract class ActionTask : Task
    {
        private bool _isRunning;
        private bool _isPaused;
        private bool _inTick;
        private float _elapsedTime;
        private Status _status = Status.Resting;
        private Status? _unreportedResult;

        /// <summary>Seconds of game time since the action started (advanced by each tick).</summary>
        public float elapsedTime
        {
            get { return _elapsedTime; }
        }

        /// <summary>Not part of the real plug-in: the stand-in's host-facing running flag.</summary>
        public bool isRunning
        {
            get { return _isRunning; }
        }

        /// <summary>Not part of the real plug-in: the stand-in's host-facing paused flag.</summary>
        public bool isPaused
        {
            get { return _isPaused; }
        }

        protected virtual void OnExecute()
        {
        }

        protected virtual void OnUpdate()
        {
        }

        protected virtual void OnStop()
        {
        }

        protected virtual void OnPause()
        {
        }

        /// <summary>Ends the action with success.</summary>
        public void EndAction()
        {
            EndAction(true);
        }

        /// <summary>
        /// Ends the running action with success or failure and calls OnStop; ignored when the action
        /// is not running. An action ended between ticks (from an event) reports its result on the
        /// next tick.
        /// </summary>
        public void EndAction(bool success)
        {
            if (!_isRunning)
            {
                return;
            }

            _isRunning = false;
            _isPaused = false;
            _status = success ? Status.Success : Status.Failure;
            if (!_inTick)
            {
                _unreportedResult = _status;
            }

            OnStop();
        }

        /// <summary>
        /// Not part of the real plug-in: the stand-in's host-facing tick. The first call binds and
        /// initialises the task (Failure if that fails). A call on an idle action starts it
        /// (elapsedTime 0, OnExecute); a call on a running one adds Time.deltaTime to elapsedTime
        /// and runs OnUpdate (resuming it if paused). Returns Running until EndAction, then
        /// Success or Failure; the call after that starts the action again.
        /// </summary>
        public Status ExecuteAction(Component agent, IBlackboard blackboard)
        {
            if (_unreportedResult.HasValue)
            {
                var result = _unreportedResult.Value;
                _unreportedResult = null;
                return result;
            }

            if (!Prepare(agent, blackboard))
            {
                return Status.Failure;
            }

            _inTick = true;
            try
            {
                if (_isRunning)
                {
                    _isPaused = false;
                    _elapsedTime += Time.deltaTime;
                    OnUpdate();
                }
                else
                {
                    _isRunning = true;
                    _isPaused = false;
                    _elapsedTime = 0f;
                    _status = Status.Running;
                    OnExecute();
                }
            }
            finally
            {
                _inTick = false;
            }

            return _isRunning ? Status.Running : _status;
        }

        /// <summary>
        /// Not part of the real plug-in: the stand-in's host-facing interrupt. A running action
        /// stops without a result and OnStop runs; an idle one is left alone.
        /// </summary>
        public void Stop()
        {
            _unreportedResult = null;
            if (!_isRunning)
            {
                return;
            }

            _isRunning = false;
            _isPaused = false;
            _status = Status.Resting;
            OnStop();
        }

        /// <summary>
        /// Not part of the real plug-in: the stand-in's host-facing pause. A running action calls
        /// OnPause and waits; the next ExecuteAction resumes it with OnUpdate.
        /// </summary>
        public void Pause()
        {
            if (!_isRunning || _isPaused)
            {
                return;
            }

            _isPaused = true;
            OnPause();
        }
    }

    /// <summary>An action whose agent is a component of type T.</summary>
    public abstract class ActionTask<T> : ActionTask where T : Component
    {
        public override Type agentType
        {
            get { return typeof(T); }
        }

        public new T agent
        {
            get { return base.agent as T; }
        }
    }

    /// <summary>
    /// A task that answers true or false each tick: OnEnable when its owner starts checking it,
    /// OnCheck for each check, OnDisable when the owner stops.
    /// </summary>
    public abstract class ConditionTask : Task
    {
        private const int NoYield = -1;

        private int _yieldReturn = NoYield;
        private bool _isEnabled;

        /// <summary>Not part of the real plug-in: the stand-in's host-facing enabled flag.</summary>
        public bool isEnabled
        {
            get { return _isEnabled; }
        }

        protected virtual void OnEnable()
        {
        }

        protected virtual void OnDisable()
        {
        }

        protected virtual bool OnCheck()
        {
            return true;
        }

        /// <summary>
        /// Makes the next check return the value once, without calling OnCheck. Safe to call from
        /// any thread, and before the first check.
        /// </summary>
        protected void YieldReturn(bool value)
        {
            Interlocked.Exchange(ref _yieldReturn, value ? 1 : 0);
        }

        /// <summary>
        /// Not part of the real plug-in: the stand-in's host-facing check. The first call binds and
        /// initialises the task (false if that fails); the first call after enabling (or after
        /// Disable) calls OnEnable. Returns a pending YieldReturn value once, else OnCheck().
        /// </summary>
        public bool CheckCondition(Component agent, IBlackboard blackboard)
        {
            if (!Prepare(agent, blackboard))
            {
                return false;
            }

            if (!_isEnabled)
            {
                _isEnabled = true;
                OnEnable();
            }

            var yielded = Interlocked.Exchange(ref _yieldReturn, NoYield);
            if (yielded != NoYield)
            {
                return yielded == 1;
            }

            return OnCheck();
        }

        /// <summary>
        /// Not part of the real plug-in: the stand-in's host-facing way for the owner to stop
        /// checking. Calls OnDisable when the task was enabled.
        /// </summary>
        public void Disable()
        {
            if (!_isEnabled)
            {
                return;
            }

            _isEnabled = false;
            OnDisable();
        }
    }
}
