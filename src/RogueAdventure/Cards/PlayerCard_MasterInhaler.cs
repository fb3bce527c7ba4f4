/*
 * Heals the player by 2 through PlayerHealth when the card is enabled, then calls Use on its
 * CardMaster entry.
 */
using UnityEngine;

namespace RogueAdventure.Cards
{
    public class PlayerCard_MasterInhaler : PlayerCard
    {
        protected override void OnAwakeCardEnabled()
        {
            base.OnAwakeCardEnabled();

            GetComponent<PlayerHealth>().AddHealth(2);
            CardMaster.Instance.GetCard(this.id).Use();
        }
    }
}
