/*
 * Base objective that keeps running and completed flags. Completing it plays the shuttle's
 * LevelComplete trigger, opens the first Door found, runs the subclass hook and raises
 * ObjectiveCompleted. Subclasses add behaviour through DoStartObjective and DoCompleteObjective.
 */
using RogueAdventure.Objects;
using UnityEngine;

namespace RogueAdventure
{
    public class Objective : MonoBehaviour, IObjective 
    {
        public Animator shuttleAnimator;

        private bool m_IsCompleted;
        private bool m_IsRunning;

        public void StartObjective()
        {
            m_IsRunning = true;
            DoStartObjective();
        }

        public void CompleteObjective()
        {
            // Nothing blocks a repeated call, and each call repeats the trigger, the door opening
            // and the event.
            m_IsRunning = false;
            m_IsCompleted = true;

            if(shuttleAnimator != null)
            {
                shuttleAnimator.SetTrigger("LevelComplete");
            }
            else
            {
                Debug.LogError("No shuttle animator set on objective");
            }

            // Opens only the one Door that FindObjectOfType returns; a scene without a Door skips
            // this.
            Door door = FindObjectOfType<Door>();
            if (door != null)
            {
                door.Open();
            }

            DoCompleteObjective();
            GameEvents.TriggerEvent(GameEvents.Events.ObjectiveCompleted);
        }

        public bool IsRunning()
        {
            return m_IsRunning;
        }

        public bool IsCompleted()
        {
            return m_IsCompleted;
        }

        protected virtual void DoStartObjective() { }
        protected virtual void DoCompleteObjective() { }
    }
}
