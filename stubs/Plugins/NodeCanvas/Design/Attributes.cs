// Stand-in for the visual-scripting plug-in's design attributes (ParadoxNotion.Design). Category,
// Name, Description, Icon, RequiredField and BlackboardOnly only describe a task or field for the
// graph editor, which does not exist here; Name also gives a task or node its display name.
// EventReceiver lists the engine messages that the stand-in forwards from the agent's game object
// to the task (see TaskEventForwarder).
using System;

namespace ParadoxNotion.Design
{
    [AttributeUsage(AttributeTargets.Class)]
    public class CategoryAttribute : Attribute
    {
        public readonly string category;

        public CategoryAttribute(string category)
        {
            this.category = category;
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class NameAttribute : Attribute
    {
        public readonly string name;

        public NameAttribute(string name)
        {
            this.name = name;
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class DescriptionAttribute : Attribute
    {
        public readonly string description;

        public DescriptionAttribute(string description)
        {
            this.description = description;
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class IconAttribute : Attribute
    {
        public readonly string iconName;
        public readonly bool fixedColor;

        public IconAttribute(string iconName, bool fixedColor)
        {
            this.iconName = iconName;
            this.fixedColor = fixedColor;
        }
    }

    /// <summary>Marks a field that the graph editor asks to be filled.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class RequiredFieldAttribute : Attribute
    {
    }

    /// <summary>Marks a parameter that may only be bound to a blackboard variable.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class BlackboardOnlyAttribute : Attribute
    {
    }

    /// <summary>
    /// Names the engine messages (such as "OnTriggerEnter") that reach the task: the task's own
    /// method of the same name is called when the agent's game object receives the message.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public class EventReceiverAttribute : Attribute
    {
        public readonly string[] eventMessages;

        public EventReceiverAttribute(params string[] eventMessages)
        {
            this.eventMessages = eventMessages;
        }
    }
}
