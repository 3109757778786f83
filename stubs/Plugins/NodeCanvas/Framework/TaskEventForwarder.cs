// Not part of the real plug-in: the stand-in's hidden component that carries engine messages from
// an agent's game object to the tasks whose [EventReceiver] lists them. A task adds it to its
// agent's game object when it binds; the engine calls its message methods like any component's.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace NodeCanvas.Framework
{
    internal sealed class TaskEventForwarder : MonoBehaviour
    {
        private readonly List<KeyValuePair<Task, string[]>> _receivers = new List<KeyValuePair<Task, string[]>>();

        internal static TaskEventForwarder Add(GameObject target, Task task, IEnumerable<string> messages)
        {
            var forwarder = target.GetComponent<TaskEventForwarder>();
            if (forwarder == null)
            {
                forwarder = target.AddComponent<TaskEventForwarder>();
            }

            forwarder.Remove(task);
            forwarder._receivers.Add(new KeyValuePair<Task, string[]>(task, messages.ToArray()));
            return forwarder;
        }

        internal void Remove(Task task)
        {
            _receivers.RemoveAll(r => ReferenceEquals(r.Key, task));
        }

        private void OnTriggerEnter(Collider other)
        {
            Forward("OnTriggerEnter", other);
        }

        private void OnTriggerStay(Collider other)
        {
            Forward("OnTriggerStay", other);
        }

        private void OnTriggerExit(Collider other)
        {
            Forward("OnTriggerExit", other);
        }

        private void OnCollisionEnter(Collision collision)
        {
            Forward("OnCollisionEnter", collision);
        }

        private void OnCollisionStay(Collision collision)
        {
            Forward("OnCollisionStay", collision);
        }

        private void OnCollisionExit(Collision collision)
        {
            Forward("OnCollisionExit", collision);
        }

        private void Forward(string message, object argument)
        {
            foreach (var receiver in _receivers.ToArray())
            {
                if (receiver.Value.Contains(message))
                {
                    receiver.Key.ReceiveMessage(message, argument);
                }
            }
        }
    }
}
