/*
 * Each card component checks in Awake whether CardMaster lists its id as available. Only then does
 * it set IsEnabled and call OnAwakeCardEnabled, which subclasses override to apply their effect.
 */
using UnityEngine;

namespace RogueAdventure.Cards
{
    public class PlayerCard : MonoBehaviour
    {
        public string id;

        public bool IsEnabled
        {
            get { return m_IsEnabled; }
        }

        protected bool m_IsEnabled;

        private void Awake()
        {
            if (CardMaster.Instance.IsCardAvailable(id))
            {
                m_IsEnabled = true;
                OnAwakeCardEnabled();
            }
        }

        /// <summary>
        /// Runs at most once, from Awake. Overrides call this base first so the id is logged.
        /// </summary>
        protected virtual void OnAwakeCardEnabled()
        {
            Debug.Log("Activating card: " + id);
        }
    }
}
