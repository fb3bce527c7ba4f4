/*
 * Adds two side shots to every player attack. When enabled it takes the base projectile prefab and
 * the first muzzle transform from PlayerAttack. On each OnAttack it spawns two extra copies there,
 * turned by minus and plus angleToShootProjectiles around world up.
 */
using NORTEZA;
using UnityEngine;

namespace RogueAdventure.Cards
{
    public class PlayerCard_Bolt : PlayerCard
    {
        public float angleToShootProjectiles = 90;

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
            // Multiplying the muzzle rotation by a yaw of ±angle fans the copies sideways. With
            // the default 90 they fly at right angles to the main shot, one left and one right.
            Instantiate(m_PlayerProjectile, m_ProjectileTransform.position, Quaternion.AngleAxis(-angleToShootProjectiles, Vector3.up) * m_ProjectileTransform.rotation);
            Instantiate(m_PlayerProjectile, m_ProjectileTransform.position, Quaternion.AngleAxis(angleToShootProjectiles, Vector3.up) * m_ProjectileTransform.rotation);
        }
    }
}
