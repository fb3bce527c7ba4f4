/*
 * When enabled, adds 10% of base movement speed and 5 projectile damage, and lowers session
 * AttackSpeed by 25% of base. PlayerAttack treats AttackSpeed as the wait between shots, so a base
 * of 0.25 shortens the wait by 0.0625 and the player fires faster.
 */
using UnityEngine;

namespace RogueAdventure.Cards
{
	public class PlayerCard_Snack : PlayerCard
    {
        protected override void OnAwakeCardEnabled()
        {
            base.OnAwakeCardEnabled();

            GameMaster.Instance.CurrentSessionAttributes.MovementSpeed += GameMaster.Instance.CurrentCharacterBaseStats.MovementSpeed * 0.1f;
            GameMaster.Instance.CurrentSessionAttributes.AttackSpeed -= GameMaster.Instance.CurrentCharacterBaseStats.AttackSpeed * 0.25f;
            GameMaster.Instance.CurrentSessionAttributes.ProjectileDamage += 5;
            CardMaster.Instance.GetCard(this.id).Use();
        }
	}
}
