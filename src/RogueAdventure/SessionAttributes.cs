/*
 * Holds the mutable copy of a character's stats for one session, built from PlayerBaseStats;
 * GameMaster.SetCharacter creates a new one on each character change. Every setter except
 * ExperienceCollected stores the value and raises the static OnSessionAttributesChanged with the
 * instance. AttackSpeed also enforces a lower limit of 0.05.
 */
using UnityEngine;
using System;
namespace RogueAdventure
{
    public class SessionAttributes
    {
        /// <summary>
        /// The event is static, so subscribers hear about changes to any instance and receive the
        /// changed instance as the argument.
        /// </summary>
        public static event Action<SessionAttributes> OnSessionAttributesChanged;

        [SerializeField] float m_MovementSpeed;
        [SerializeField] float m_RechargeTime;
        [SerializeField] float m_AttackSpeed;
        [SerializeField] int m_CurrentHealth;
        [SerializeField] int m_PowerCapacity;
        [SerializeField] int m_ProjectileRange;
        [SerializeField] int m_ProjectileDamage;
        [SerializeField] int m_ExperienceCollected;

        public float MovementSpeed 
        {
            get 
            { 
                return m_MovementSpeed; 
            }
            set 
            {
                // The event fires on every set, even when the value is the same.
                m_MovementSpeed = value;

                if (OnSessionAttributesChanged != null)
                {
                    OnSessionAttributesChanged(this);
                }
            }
        }


        public float RechargeTime {
            get 
            { 
                return m_RechargeTime;
            }
            set 
            {
                m_RechargeTime = value;

                if (OnSessionAttributesChanged != null)
                {
                    OnSessionAttributesChanged(this);
                }
            }
        }

        public float AttackSpeed
        {
            get 
            { 
                return m_AttackSpeed; 
            }
            set 
            { 
                m_AttackSpeed = value;

                // Setting 0.01 stores 0.05, while 0.05 itself is kept. The event fires after the
                // clamp, so subscribers see the clamped value.
                if(m_AttackSpeed < 0.05)
                {
                    m_AttackSpeed = 0.05f;
                }
                if (OnSessionAttributesChanged != null)
                {
                    OnSessionAttributesChanged(this);
                }
            }
        }

        public int CurrentHealth
        { 
            get { return m_CurrentHealth; }
            set
            { 
                // No bounds are applied, so health can drop below zero or go above the start
                // health.
                m_CurrentHealth = value;

                if (OnSessionAttributesChanged != null)
                {
                    OnSessionAttributesChanged(this);
                }
            }
        }
        
        public int PowerCapacity
        {
            get { return m_PowerCapacity; }
            set
            {
                m_PowerCapacity = value;

                if (OnSessionAttributesChanged != null)
                {
                    OnSessionAttributesChanged(this);
                }
            }
        }
        
        public int ProjectileRange
        {
            get { return m_ProjectileRange; }
            set
            {
                m_ProjectileRange = value;

                if (OnSessionAttributesChanged != null)
                {
                    OnSessionAttributesChanged(this);
                }
            }
        }
        
        public int ProjectileDamage
        {
            get { return m_ProjectileDamage; }
            set
            {
                m_ProjectileDamage = value;

                if (OnSessionAttributesChanged != null)
                {
                    OnSessionAttributesChanged(this);
                }
            }
        }
        
        public int ExperienceCollected {
            get { return m_ExperienceCollected; }
            // This is the only setter that raises no change event.
            set { m_ExperienceCollected = value; }
        }

        /// <summary>
        /// Writes the fields directly and bypasses the setters, so no event fires and AttackSpeed
        /// is not clamped. ExperienceCollected starts at 0.
        /// </summary>
        public SessionAttributes(PlayerBaseStats baseStats)
        {
            m_MovementSpeed = baseStats.MovementSpeed;
            m_RechargeTime = baseStats.RechargeTime;
            m_AttackSpeed = baseStats.AttackSpeed;
            m_CurrentHealth = baseStats.StartHealth;
            m_PowerCapacity = baseStats.PowerCapacity;
            m_ProjectileRange = baseStats.ProjectileRange;
            m_ProjectileDamage = baseStats.ProjectileDamage;
        }
    }
}
