/*
 * Raises the session power capacity by 4 when the card is enabled, then calls Use on its
 * CardMaster entry.
 */
using UnityEngine;

namespace RogueAdventure.Cards
{
    public class PlayerCard_Boost : PlayerCard
    {
        protected override void OnAwakeCardEnabled()
        {
            base.OnAwakeCardEnabled();

            GameMaster.Instance.CurrentSessionAttributes.PowerCapacity += 4;
            CardMaster.Instance.GetCard(this.id).Use();
        }
    }
}
