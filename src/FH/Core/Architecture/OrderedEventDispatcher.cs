using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace FH.Core.Architecture
{
    /// <summary>
    /// A scene's event: Dispatch calls the listeners in the order they are listed.
    /// </summary>
    public class OrderedEventDispatcher : MonoBehaviour
    {
        [SerializeField]
        private List<UnityEvent> orderedListeners = new List<UnityEvent>();

        public void Dispatch()
        {
            foreach (UnityEvent listener in orderedListeners)
            {
                listener.Invoke();
            }
        }
    }
}
