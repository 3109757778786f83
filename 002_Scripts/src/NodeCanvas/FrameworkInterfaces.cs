/*
 * Declares the node status enum and small interfaces for dialogue actors, statements, graph and
 * task assignment, sub-parameter and sub-task access, and per-frame updating.
 */
namespace NodeCanvas
{
    public enum Status
    {
        /// <summary>
        /// Failure and Success hold 0 and 1 here and in CompactStatus, so casting between the two
        /// keeps those values.
        /// </summary>
        Failure,
        Success,
        Running,
        Resting,
        Error
    }
}

namespace NodeCanvas.DialogueTrees
{
    public interface IDialogueActor
    {
        /// <summary>
        /// The lowercase name and transform match UnityEngine members, so a Component subclass can
        /// satisfy them with its inherited properties.
        /// </summary>
        string name { get; }
        UnityEngine.Texture2D portrait { get; }
        UnityEngine.Sprite portraitSprite { get; }
        UnityEngine.Color dialogueColor { get; }
        UnityEngine.Vector3 dialoguePosition { get; }
        UnityEngine.Transform transform { get; }
    }

    public interface IStatement
    {
        string text { get; }
        UnityEngine.AudioClip audio { get; }
        string meta { get; }
    }
}

namespace NodeCanvas.Framework
{
    public interface IGraphAssignable
    {
        Graph nestedGraph { get; set; }
    }

    public interface ISubParametersContainer
    {
        BBParameter[] GetIncludeParseParameters();
    }

    public interface ISubTasksContainer
    {
        Task[] GetTasks();
    }

    public interface ITaskAssignable
    {
        Task task { get; set; }
    }

    public interface IUpdatable
    {
        void Update();
    }
}
