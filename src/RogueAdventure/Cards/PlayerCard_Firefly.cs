/*
 * Spawns the firefly prefab a fireflies number of times when the card is enabled, at the prefab's
 * own position. A count of zero or less spawns none.
 */
using UnityEngine;

namespace RogueAdventure.Cards
{
    public class PlayerCard_Firefly : PlayerCard
    {
        public GameObject firefly;
        public int fireflies;

        protected override void OnAwakeCardEnabled()
        {
            base.OnAwakeCardEnabled();

            for (int i = 0; i < fireflies; i++)
                Instantiate(firefly);
        }
    }
}
