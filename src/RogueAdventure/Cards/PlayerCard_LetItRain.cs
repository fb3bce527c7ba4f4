/*
 * Adds two angled shots to every player attack. When enabled it takes the base projectile and the
 * first muzzle transform from PlayerAttack. On each OnAttack it spawns two copies turned by minus
 * and plus angleToShootProjectiles around world up.
 */
using NORTEZA;
using UnityEngine;

namespace RogueAdventure.Cards
{
    public class PlayerCard_LetItRain : PlayerCard
    {
        public float angleToShootProjectiles = 45;

        private GameObject m_PlayerProjectile;

        private Transform m_ProjectileTransform;

        protected override void OnAwakeCardEnabled()
        {
            base.OnAwakeCardEnabled();

            m_PlayerProjectile = GetComponent<PlayerAttack>().baseProjectile;
            m_ProjectileTransform = GetComponent<PlayerAttack>().projectileTrans[0];

            PlayerAttack.OnAttack += OnAttack;
        }

        private void OnDisable()
        {
            PlayerAttack.OnAttack -= OnAttack;
        }

        private void OnAttack()
        {
            // With the default 45 the extra copies leave diagonally, halfway between straight
            // ahead and sideways, on each side of the main shot.
            Instantiate(m_PlayerProjectile, m_ProjectileTransform.position, Quaternion.AngleAxis(-angleToShootProjectiles, Vector3.up) * m_ProjectileTransform.rotation);
            Instantiate(m_PlayerProjectile, m_ProjectileTransform.position, Quaternion.AngleAxis(angleToShootProjectiles, Vector3.up) * m_ProjectileTransform.rotation);
        }
    }
}
