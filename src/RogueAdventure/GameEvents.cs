/*
 * Static hub that lets any code raise the player-spawned or objective-completed notification by
 * enum value. The public TriggerEvent maps the value to its event, and unknown values do nothing.
 */
using System;

namespace RogueAdventure
{
    public static class GameEvents
    {
        public enum Events
        {
            PlayerSpawned,
            ObjectiveCompleted
        }

        public static event Action OnPlayerSpawned;
        public static event Action OnObjectiveCompleted;

        public static void TriggerEvent(Events e)
        {
            switch (e)
            {
                case Events.PlayerSpawned:
                    TriggerEvent(OnPlayerSpawned);
                    break;
                case Events.ObjectiveCompleted:
                    TriggerEvent(OnObjectiveCompleted);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// An event with no subscribers is null, so it is invoked only after this check.
        /// </summary>
        static void TriggerEvent(Action action)
        {
            if(action != null)
            {
                action();
            }
        }
    }
}
