// Stand-in for the visual-scripting plug-in's blackboard variables (NodeCanvas.Framework.Variable):
// a named, typed value that blackboards hold and task parameters read and write through.
using System;

namespace NodeCanvas.Framework
{
    public abstract class Variable
    {
        private readonly string _name;

        protected Variable(string name)
        {
            _name = name;
        }

        public string name
        {
            get { return _name; }
        }

        /// <summary>The type of value the variable holds.</summary>
        public abstract Type varType { get; }

        /// <summary>The value, boxed. Setting a value of another type converts it where it can.</summary>
        public object value
        {
            get { return GetBoxedValue(); }
            set
            {
                object converted;
                if (!TryConvert(value, varType, out converted))
                {
                    throw new InvalidCastException(string.Format("Variable '{0}' of type {1} cannot hold a value of type {2}", _name, varType.Name, value == null ? "null" : value.GetType().Name));
                }

                SetBoxedValue(converted);
            }
        }

        protected abstract object GetBoxedValue();

        protected abstract void SetBoxedValue(object newValue);

        internal static Variable Create(string name, Type type)
        {
            return (Variable)Activator.CreateInstance(typeof(Variable<>).MakeGenericType(type), name);
        }

        /// <summary>
        /// Null fits reference and nullable types; an instance of the type fits as is; numbers,
        /// strings and enums are converted (1 into a float variable becomes 1f).
        /// </summary>
        internal static bool TryConvert(object newValue, Type type, out object converted)
        {
            converted = null;
            if (newValue == null)
            {
                return !type.IsValueType || Nullable.GetUnderlyingType(type) != null;
            }

            if (type.IsInstanceOfType(newValue))
            {
                converted = newValue;
                return true;
            }

            var target = Nullable.GetUnderlyingType(type) ?? type;
            try
            {
                if (target.IsEnum)
                {
                    converted = newValue is string ? Enum.Parse(target, (string)newValue) : Enum.ToObject(target, newValue);
                    return true;
                }

                if (newValue is IConvertible && typeof(IConvertible).IsAssignableFrom(target))
                {
                    converted = Convert.ChangeType(newValue, target, System.Globalization.CultureInfo.InvariantCulture);
                    return true;
                }
            }
            catch (Exception exception)
            {
                if (!(exception is InvalidCastException || exception is FormatException || exception is OverflowException || exception is ArgumentException))
                {
                    throw;
                }
            }

            return false;
        }
    }

    public class Variable<T> : Variable
    {
        private T _value;

        public Variable(string name) : base(name)
        {
        }

        public override Type varType
        {
            get { return typeof(T); }
        }

        public new T value
        {
            get { return _value; }
            set { _value = value; }
        }

        protected override object GetBoxedValue()
        {
            return _value;
        }

        protected override void SetBoxedValue(object newValue)
        {
            _value = newValue == null ? default(T) : (T)newValue;
        }
    }
}
