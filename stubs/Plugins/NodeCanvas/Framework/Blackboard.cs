// Stand-in for the visual-scripting plug-in's blackboards (NodeCanvas.Framework.IBlackboard,
// Blackboard, GlobalBlackboard): components that hold named variables which tasks and the app's
// behaviours share. Variables keep the order they were added in.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace NodeCanvas.Framework
{
    public interface IBlackboard
    {
        /// <summary>
        /// The variable of that name whose type fits the given type (any type when null), or null.
        /// </summary>
        Variable GetVariable(string varName, Type ofType);

        /// <summary>The variable's value as T; default(T) when missing or of another type.</summary>
        T GetValue<T>(string varName);

        /// <summary>Sets the variable, adding it (typed as the value) when missing.</summary>
        Variable SetValue(string varName, object value);
    }

    public class Blackboard : MonoBehaviour, IBlackboard
    {
        private readonly List<Variable> _variables = new List<Variable>();

        public Variable GetVariable(string varName, Type ofType)
        {
            lock (_variables)
            {
                var variable = Find(varName);
                if (variable == null || ofType == null)
                {
                    return variable;
                }

                return ofType.IsAssignableFrom(variable.varType) || variable.varType.IsAssignableFrom(ofType) ? variable : null;
            }
        }

        public T GetValue<T>(string varName)
        {
            Variable variable;
            lock (_variables)
            {
                variable = Find(varName);
            }

            if (variable == null)
            {
                return default(T);
            }

            var typed = variable as Variable<T>;
            if (typed != null)
            {
                return typed.value;
            }

            var boxed = variable.value;
            return boxed is T ? (T)boxed : default(T);
        }

        /// <summary>
        /// A value that the existing variable cannot hold is refused with an error in the log, and
        /// null is returned.
        /// </summary>
        public Variable SetValue(string varName, object value)
        {
            Variable variable;
            lock (_variables)
            {
                variable = Find(varName);
                if (variable == null)
                {
                    variable = Variable.Create(varName, value == null ? typeof(object) : value.GetType());
                    _variables.Add(variable);
                }
            }

            object converted;
            if (!Variable.TryConvert(value, variable.varType, out converted))
            {
                Debug.LogError(string.Format("Blackboard variable '{0}' is of type {1}; a value of type {2} was not set", varName, variable.varType.Name, value == null ? "null" : value.GetType().Name));
                return null;
            }

            variable.value = converted;
            return variable;
        }

        /// <summary>The names of the variables whose type fits the given type, in the order added.</summary>
        public string[] GetVariableNames(Type ofType)
        {
            lock (_variables)
            {
                return _variables.Where(v => ofType == null || ofType.IsAssignableFrom(v.varType)).Select(v => v.name).ToArray();
            }
        }

        /// <summary>
        /// Not part of the real plug-in: the stand-in's host-facing way to declare a typed variable
        /// (as the graph editor would), e.g. one that holds null for now. An existing variable of
        /// that name is replaced.
        /// </summary>
        public Variable AddVariable(string varName, Type type)
        {
            var variable = Variable.Create(varName, type);
            lock (_variables)
            {
                _variables.RemoveAll(v => v.name == varName);
                _variables.Add(variable);
            }

            return variable;
        }

        private Variable Find(string varName)
        {
            return _variables.FirstOrDefault(v => v.name == varName);
        }
    }

    /// <summary>A blackboard that lists itself in allGlobals from Awake until it is destroyed.</summary>
    public class GlobalBlackboard : Blackboard
    {
        private static readonly List<GlobalBlackboard> Globals = new List<GlobalBlackboard>();

        /// <summary>The live global blackboards, in the order they awoke.</summary>
        public static List<GlobalBlackboard> allGlobals
        {
            get
            {
                Globals.RemoveAll(g => g == null);
                return Globals;
            }
        }

        private void Awake()
        {
            if (!Globals.Contains(this))
            {
                Globals.Add(this);
            }
        }

        private void OnDestroy()
        {
            Globals.Remove(this);
        }
    }
}
