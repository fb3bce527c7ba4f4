/*
 * Forwards this object's select notification from the event system to the OnSelectEvents
 * UnityEvent, skipping it when that is null.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace RogueAdventure.UI
{
    public class UIButtonEvents : MonoBehaviour, ISelectHandler
    {
        public UnityEngine.Events.UnityEvent OnSelectEvents;

        public void OnSelect(BaseEventData eventData)
        {
            if (OnSelectEvents != null)
                OnSelectEvents.Invoke();
        }
    }
}
