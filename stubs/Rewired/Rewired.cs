// Stands in for the Rewired input library: own code written from what src/ calls (see README).
using System.Collections.Generic;

namespace Rewired
{
    public static class ReInput
    {
        public static readonly PlayerManager players = new PlayerManager();
    }

    public class PlayerManager
    {
        private readonly Dictionary<int, Player> m_Players = new Dictionary<int, Player>();
        private readonly Player m_SystemPlayer = new Player();

        public Player GetPlayer(int id)
        {
            Player player;
            if (!m_Players.TryGetValue(id, out player))
            {
                player = new Player();
                m_Players[id] = player;
            }
            return player;
        }

        public Player GetSystemPlayer()
        {
            return m_SystemPlayer;
        }
    }

    public class Player
    {
        /// <summary>
        /// Actions are read by name straight from Keyboard with no controller maps, unlike Rewired,
        /// which resolves each action through the maps assigned to that player.
        /// </summary>
        public bool GetButton(string action)
        {
            return Keyboard.IsHeld(action);
        }

        public bool GetButtonDown(string action)
        {
            return Keyboard.IsDown(action);
        }

        public bool GetButtonUp(string action)
        {
            return Keyboard.IsUp(action);
        }
    }

    // Host part: one keyboard shared by every player. Hold and Release are called between
    // frames, so the change shows in the next frame, Time.frameCount + 1.
    public static class Keyboard
    {
        private class ActionState
        {
            public bool held;
            public int downFrame = -1;
            public int upFrame = -1;
        }

        private static readonly Dictionary<string, ActionState> m_States = new Dictionary<string, ActionState>();

        static Keyboard()
        {
            UnityEngine.Host.Resetting += Clear;
        }

        public static void Hold(string action)
        {
            ActionState state = GetState(action);
            if (state.held)
            {
                return;
            }
            state.held = true;
            state.downFrame = UnityEngine.Time.frameCount + 1;
        }

        public static void Release(string action)
        {
            ActionState state;
            if (!m_States.TryGetValue(action, out state) || !state.held)
            {
                return;
            }
            state.held = false;
            state.upFrame = UnityEngine.Time.frameCount + 1;
        }

        internal static bool IsHeld(string action)
        {
            ActionState state;
            return m_States.TryGetValue(action, out state) && state.held;
        }

        internal static bool IsDown(string action)
        {
            ActionState state;
            return m_States.TryGetValue(action, out state) && state.held && state.downFrame == UnityEngine.Time.frameCount;
        }

        internal static bool IsUp(string action)
        {
            ActionState state;
            return m_States.TryGetValue(action, out state) && !state.held && state.upFrame == UnityEngine.Time.frameCount;
        }

        private static void Clear()
        {
            m_States.Clear();
        }

        private static ActionState GetState(string action)
        {
            ActionState state;
            if (!m_States.TryGetValue(action, out state))
            {
                state = new ActionState();
                m_States[action] = state;
            }
            return state;
        }
    }
}
