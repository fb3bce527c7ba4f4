/*
 * Drives the character's Animator from the CharacterController and PlayerHealth on the same
 * GameObject. Each frame it feeds squared velocity into the float "velocity". It sets damage and
 * death triggers from PlayerHealth events, subscribing in OnEnable and unsubscribing in OnDisable.
 */
using UnityEngine;

namespace RogueAdventure
{
    public class PlayerAnimations : MonoBehaviour
    {
        public PlayerCharacter character;

        CharacterController m_CharacterController;

        private void OnEnable()
        {
            PlayerHealth health = GetComponent<PlayerHealth>();

            health.OnTakeDamage += HandleDamageTaking;
            health.OnDeath += HandleDeath;
        }

        private void OnDisable()
        {
            PlayerHealth health = GetComponent<PlayerHealth>();

            health.OnTakeDamage -= HandleDamageTaking;
            health.OnDeath -= HandleDeath;
        }

        private void Awake ()
        {
            m_CharacterController = GetComponent<CharacterController>();
        }

        private void Update()
        {
            // sqrMagnitude skips a square root, so Animator thresholds are in squared speed; 6
            // units per second reads as 36.
            character.Anim.SetFloat("velocity", m_CharacterController.velocity.sqrMagnitude);
        }

        void HandleDamageTaking()
        {
            // Integer Random.Range excludes its upper bound, so this picks 1 or 2 and sets
            // take_damage_01 or take_damage_02.
            character.Anim.SetTrigger(string.Format("take_damage_0{0}", Random.Range(1, 3)));
        }

        void HandleDeath()
        {
            Debug.Log("Player has died");
            character.Anim.SetTrigger("dead");
        }
    }
}
