/*
 * When enabled, raises session movement speed by a quarter of the character's base speed, not of
 * the current value; a base of 6 adds 1.5. Then it calls Use on its entry.
 */
using UnityEngine;

namespace RogueAdventure.Cards
{
    public class PlayerCard_NewSneakers : PlayerCard
    {
        protected override void OnAwakeCardEnabled()
        {
            base.OnAwakeCardEnabled();

            GameMaster.Instance.CurrentSessionAttributes.MovementSpeed += GameMaster.Instance.CurrentCharacterBaseStats.MovementSpeed * 0.25f;
            CardMaster.Instance.GetCard(this.id).Use();
        }
    }
}
