/*
 * Contract for objects told when a collider enters or leaves a trigger.
 */
using UnityEngine;

namespace NORTEZA.Helpers.TriggerEvents
{
    public interface ITriggerEventListener
    {
        void OnTriggerEventEnter(Collider col);
        void OnTriggerEventExit(Collider col);
    }
}
