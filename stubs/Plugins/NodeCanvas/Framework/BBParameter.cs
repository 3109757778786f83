// Stand-in for the visual-scripting plug-in's task parameters (NodeCanvas.Framework.BBParameter):
// a value a task reads, either its own or, once bound, a blackboard variable's (reads and writes
// then go through the variable).
using System;

namespace NodeCanvas.Framework
{
    public abstract class BBParameter
    {
        private Variable _varRef;

        /// <summary>
        /// The blackboard variable to bind to. When empty, the task binds the parameter by its
        /// field's name.
        /// </summary>
        public string name { get; set; }

        /// <summary>The type of value the parameter holds.</summary>
        internal abstract Type varType { get; }

        /// <summary>True while the value is null (a destroyed engine object counts as null).</summary>
        public abstract bool isNull { get; }

        /// <summary>
        /// Not part of the real plug-in: the stand-in's host-facing check that the parameter is
        /// bound to a blackboard variable.
        /// </summary>
        public bool isBound
        {
            get { return _varRef != null; }
        }

        internal Variable varRef
        {
            get { return _varRef; }
        }

        /// <summary>
        /// Binds to the blackboard's variable of this parameter's name (or the fallback name), when
        /// the blackboard has one of a fitting type; otherwise the parameter keeps its own value.
        /// </summary>
        internal void Bind(IBlackboard blackboard, string fallbackName)
        {
            _varRef = null;
            if (blackboard == null)
            {
                return;
            }

            var varName = string.IsNullOrEmpty(name) ? fallbackName : name;
            if (!string.IsNullOrEmpty(varName))
            {
                _varRef = blackboard.GetVariable(varName, varType);
            }
        }
    }

    public class BBParameter<T> : BBParameter
    {
        private T _value;

        public BBParameter()
        {
        }

        public BBParameter(T value)
        {
            _value = value;
        }

        internal override Type varType
        {
            get { return typeof(T); }
        }

        public T value
        {
            get
            {
                var bound = varRef;
                if (bound == null)
                {
                    return _value;
                }

                var typed = bound as Variable<T>;
                if (typed != null)
                {
                    return typed.value;
                }

                var boxed = bound.value;
                return boxed is T ? (T)boxed : default(T);
            }
            set
            {
                var bound = varRef;
                if (bound == null)
                {
                    _value = value;
                    return;
                }

                var typed = bound as Variable<T>;
                if (typed != null)
                {
                    typed.value = value;
                }
                else
                {
                    bound.value = value;
                }
            }
        }

        public override bool isNull
        {
            get
            {
                object current = value;
                var engineObject = current as UnityEngine.Object;
                return ReferenceEquals(engineObject, null) ? current == null : engineObject == null;
            }
        }

        public static implicit operator BBParameter<T>(T value)
        {
            return new BBParameter<T>(value);
        }
    }
}
