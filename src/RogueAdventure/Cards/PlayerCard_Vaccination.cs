/*
 * When enabled, spawns the optional shield visual under the player, caches its Animator and adds a
 * vaccination to PlayerHealth. When PlayerHealth raises OnVaccinationDepleted, RemoveShield
 * triggers the shield's destroy animation and removes it.
 */
using NORTEZA;
using UnityEngine;
using UnityEngine.UI;

namespace RogueAdventure.Cards
{
    public class PlayerCard_Vaccination : PlayerCard
    {
        public GameObject ShieldObject;
        public float shieldDestroyTime;

        GameObject m_ActiveShield;
        Animator m_ActiveShieldAnim;

        protected override void OnAwakeCardEnabled()
        {
            base.OnAwakeCardEnabled();

            if(ShieldObject != null)
            {
                m_ActiveShield = ShieldObject.InstantiateToParent(transform);
                m_ActiveShieldAnim = m_ActiveShield.GetComponent<Animator>();
            }

            PlayerHealth playHealth = GetComponent<PlayerHealth>();

            playHealth.AddVaccination();

            playHealth.OnVaccinationDepleted += RemoveShield;
        }

        private void OnDisable()
        {
            GetComponent<PlayerHealth>().OnVaccinationDepleted -= RemoveShield;
        }

        void RemoveShield()
        {
            if(m_ActiveShield != null)
            {
                if(m_ActiveShieldAnim != null)
                {
                    m_ActiveShieldAnim.SetTrigger("destroy");
                }

                // The shieldDestroyTime delay gives the destroy trigger time to play before the
                // object goes. Without an Animator the shield is still removed after the same
                // delay.
                Destroy(m_ActiveShield, shieldDestroyTime);
            }
        }
    }
}
