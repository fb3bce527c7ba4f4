/*
 * When enabled, adds a flat 10 to the session projectile damage and calls Use on its CardMaster
 * entry.
 */
using NORTEZA;
using UnityEngine;
using RogueAdventure.UI;

namespace RogueAdventure.Cards
{
    public class PlayerCard_Power : PlayerCard
    {
        protected override void OnAwakeCardEnabled()
        {
            base.OnAwakeCardEnabled();
            GameMaster.Instance.CurrentSessionAttributes.ProjectileDamage += 10;
            CardMaster.Instance.GetCard(this.id).Use();
        }
    }
}
