/*
 * Fires the player's projectiles and manages a magazine-style power capacity. Each DoUpdate adds
 * frame time to one timer. When not reloading, a shot fires once the timer reaches the session
 * AttackSpeed and IsAttacking sees attack input; the timer then resets and capacity drops by one.
 * At zero capacity the component reloads until the timer reaches the recharge time, then refills
 * to the session PowerCapacity. Static events report attacks, button presses and releases, reload
 * start and end, and capacity changes to listeners such as the cards.
 */
using NORTEZA;
using NORTEZA.Helpers;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using RogueAdventure.UI;

namespace RogueAdventure
{
    public class PlayerAttack : PlayerComponent
    {
        public GameObject baseProjectile;
        public Transform[] projectileTrans;
        public PlayerCharacter characterComponent;

        public GameObject reloadIndicator;
        public Color reloadIndicatorColor;

        public AudioClip reloadStartAudio;
        public AudioClip reloadCompleteAudio;
        public AudioSource reloadAudioSource;

        public float RechargeDecrease;

        /// <summary>
        /// Raised at the start of each Attack, before the base projectiles spawn, which lets
        /// subscribed cards add their own shots.
        /// </summary>
        public static event System.Action OnAttack;
        public static event System.Action OnPlayerAttackPressed;
        public static event System.Action OnPlayerAttackReleased;
        public static event System.Action OnPlayerAttackNorthPressed;
        public static event System.Action OnPlayerAttackNorthReleased;
        public static event System.Action OnPlayerAttackSouthPressed;
        public static event System.Action OnPlayerAttackSouthReleased;
        public static event System.Action OnPlayerAttackEastPressed;
        public static event System.Action OnPlayerAttackEastReleased;
        public static event System.Action OnPlayerAttackWestPressed;
        public static event System.Action OnPlayerAttackWestReleased;

        /// <summary>
        /// The first argument is true when a reload starts, paired with the recharge time. It is
        /// false when a reload ends, paired with m_CurrentTime / m_RechargeTime.
        /// </summary>
        public static event System.Action<bool, float> OnPlayerAttackReload;
        /// <summary>
        /// Carries the current and maximum power capacity, and is raised only by the
        /// CurrentPowerCapcity setter.
        /// </summary>
        public static event System.Action<int, int> OnPowerCapacityChanged;

        GameObject m_ActiveProjectile;

        PlayerMovement m_Movement;
        /// <summary>
        /// Starts false, so DoUpdate neither fires nor finishes a reload until
        /// SetWeaponVisibility(true) is called.
        /// </summary>
        bool m_WeaponIsVisible = false;
        float m_RechargeTime;
        int m_CurrentPowerCapacity;
        /// <summary>
        /// One timer serves both the shot interval and the reload wait. It keeps running while
        /// shooting is locked or the weapon is hidden.
        /// </summary>
        float m_CurrentTime;
        bool m_IsReloading;
        bool m_IsLocked;
        float m_CurrentLockedTime;

        /// <summary>
        /// Writing through this property raises OnPowerCapacityChanged; writing
        /// m_CurrentPowerCapacity directly does not.
        /// </summary>
        private int CurrentPowerCapcity
        {
            get { return m_CurrentPowerCapacity; }
            set
            {
                m_CurrentPowerCapacity = value;

                if (OnPowerCapacityChanged != null)
                {
                    OnPowerCapacityChanged(m_CurrentPowerCapacity, GameMaster.Instance.CurrentSessionAttributes.PowerCapacity);
                }
            }
        }

        protected override void Awake()
        {
            base.Awake();

            m_Movement = GetComponent<PlayerMovement>();
        }

        void Start()
        {
            // Goes through the property so listeners receive the starting capacity.
            CurrentPowerCapcity = GameMaster.Instance.CurrentSessionAttributes.PowerCapacity;
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            UIHUDCanvas.OnHUDLoaded += HandleHUDRechargePanelLoaded;
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            UIHUDCanvas.OnHUDLoaded -= HandleHUDRechargePanelLoaded;
        }

        public void SetWeaponVisibility(bool weaponVisible)
        {
            m_WeaponIsVisible = weaponVisible;
        }

        void HandleHUDRechargePanelLoaded()
        {
            // Lets the HUD build its recharge display from the current and maximum capacity each
            // time it reports loading.
            Singleton<UIHUDCanvas>.Instance.InitRecharge(m_CurrentPowerCapacity, GameMaster.Instance.CurrentSessionAttributes.PowerCapacity);
        }

        protected override void DoUpdate()
        {
            // The timer advances before the lock check, so locked or hidden time still counts. A
            // reload that fell due finishes on the first unlocked, visible update.
            m_CurrentTime += Time.deltaTime;

            if (m_IsLocked || !m_WeaponIsVisible) return;
            // Outside a reload, a shot needs the interval check first and then IsAttacking.
            // Because of short-circuiting, facing changes and press or release events happen only
            // when a shot is due.
            if(m_IsReloading)
            {
                // The timer was reset to 0 at the last shot, so the reload lasts m_RechargeTime
                // measured from that shot.
                if (m_CurrentTime >= m_RechargeTime)
                {
                    CurrentPowerCapcity = GameMaster.Instance.CurrentSessionAttributes.PowerCapacity;
                    m_IsReloading = false;
                    // Setting the timer to AttackSpeed instead of 0 makes the next shot available
                    // at once. Example: AttackSpeed 0.25, capacity 3 and recharge 0.5 give shots
                    // at 0, 0.25 and 0.5 seconds, a refill at 1.0, and another shot on the next
                    // update.
                    m_CurrentTime = GameMaster.Instance.CurrentSessionAttributes.AttackSpeed;

                    if (OnPlayerAttackReload != null)
                    {
                        OnPlayerAttackReload(false, m_CurrentTime / m_RechargeTime);
                    }

                    if (reloadIndicator != null)
                    {
                        GameObject ind = Instantiate(reloadIndicator, transform.position + Vector3.up, Quaternion.identity);
                        ind.GetComponent<UIWorldSpaceIndicator>().SetText("READY!", reloadIndicatorColor, 0.5f);
                    }

                    reloadAudioSource.PlayOneShot(reloadCompleteAudio);
                }
            }
            else if (m_CurrentTime >= GameMaster.Instance.CurrentSessionAttributes.AttackSpeed && IsAttacking())
            {
                Attack();
                m_CurrentTime = 0f;
                // Decremented through the property so capacity listeners are told. CheckForReload
                // then starts a reload if the count has reached zero.
                CurrentPowerCapcity--;

                CheckForReload();
            }
        }

        public void LockShooting(float time)
        {
            // A running lock is extended, not restarted, and no second coroutine starts. With 0.3
            // seconds left, LockShooting(1) leaves 1.3.
            if (m_IsLocked)
            {
                m_CurrentLockedTime += time;
            }
            else
            {
                StartCoroutine(DoLockShooting(time));
            }
        }

        IEnumerator DoLockShooting(float time)
        {
            m_CurrentLockedTime = time;
            m_IsLocked = true;

            // Counts down once per frame. m_IsLocked clears only when the remaining time,
            // including any extensions, reaches zero.
            while (m_CurrentLockedTime > 0f)
            {
                m_CurrentLockedTime -= Time.deltaTime;
                yield return null;
            }

            m_IsLocked = false;
        }

        protected override void DoHandleAttributeChange(SessionAttributes attributes)
        {
            base.DoHandleAttributeChange(attributes);

            m_RechargeTime = attributes.RechargeTime;
            // Set directly, bypassing the property, so an attribute change refills capacity to the
            // new maximum without raising OnPowerCapacityChanged.
            m_CurrentPowerCapacity = attributes.PowerCapacity;
        }

        void CheckForReload()
        {
            // A count at or below zero starts a reload, and DoUpdate then skips shooting until the
            // refill.
            if(CurrentPowerCapcity <= 0)
            {
                m_IsReloading = true;

                if (OnPlayerAttackReload != null)
                {
                    OnPlayerAttackReload(true, m_RechargeTime);
                }

                if (reloadIndicator != null)
                {
                    GameObject ind = Instantiate(reloadIndicator, transform.position + Vector3.up, Quaternion.identity);
                    ind.GetComponent<UIWorldSpaceIndicator>().SetText("RELOADING", reloadIndicatorColor, 1f);
                }

                reloadAudioSource.PlayOneShot(reloadStartAudio);
            }
        }

        void Attack()
        {
            if (OnAttack != null)
            {
                OnAttack();
            }

            characterComponent.Anim.SetTrigger("shoot");
            m_Movement.LockMovement(0.167f);
            
            // One base projectile spawns per entry in projectileTrans, at that transform's
            // position and rotation; an empty array spawns none.
            for (int i = 0; i < projectileTrans.Length; i++)
            {
                Instantiate(baseProjectile, projectileTrans[i].position, projectileTrans[i].rotation);
            }
        }

        bool IsAttacking()
        {
            // These four checks only turn the character. If several directions are held, the last
            // match sets the final facing, and West is checked last.
            if(m_Player.GetButton("AttackNorth"))
            {
                m_Movement.characterTrans.forward = Vector3.forward;
            }
            if(m_Player.GetButton("AttackSouth"))
            {
                m_Movement.characterTrans.forward = Vector3.back;
            }
            if(m_Player.GetButton("AttackEast"))
            {
                m_Movement.characterTrans.forward = Vector3.right;
            }
            if(m_Player.GetButton("AttackWest"))
            {
                m_Movement.characterTrans.forward = Vector3.left;
            }

            // The returns below set a fixed priority: a generic Attack press, then held North,
            // South, East and West, then releases in the same order. Only the first match raises
            // events, so one call raises at most one press or release.
            if (m_Player.GetButtonDown("Attack"))
            {
                if (OnPlayerAttackPressed != null)
                {
                    OnPlayerAttackPressed();
                }

                return true;
            }

            // A held direction returns true on every call, so holding it keeps firing at the
            // AttackSpeed rate.
            if (m_Player.GetButton("AttackNorth"))
            {
                AttackPressed(ref OnPlayerAttackNorthPressed);

                return true;
            }

            if (m_Player.GetButton("AttackSouth"))
            {
                AttackPressed(ref OnPlayerAttackSouthPressed);

                return true;
            }

            if (m_Player.GetButton("AttackEast"))
            {
                AttackPressed(ref OnPlayerAttackEastPressed);

                return true;
            }

            if (m_Player.GetButton("AttackWest"))
            {
                AttackPressed(ref OnPlayerAttackWestPressed);

                return true;
            }

            // A direction released this update also counts as attacking, so letting go can fire
            // one more shot when one is due.
            if (m_Player.GetButtonUp("AttackNorth"))
            {
                AttackReleased(ref OnPlayerAttackNorthReleased);

                return true;
            }

            if (m_Player.GetButtonUp("AttackSouth"))
            {
                AttackReleased(ref OnPlayerAttackSouthReleased);

                return true;
            }

            if (m_Player.GetButtonUp("AttackEast"))
            {
                AttackReleased(ref OnPlayerAttackEastReleased);

                return true;
            }

            if (m_Player.GetButtonUp("AttackWest"))
            {
                AttackReleased(ref OnPlayerAttackWestReleased);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Raises the shared OnPlayerAttackPressed first, then the directional event passed in.
        /// </summary>
        void AttackPressed(ref System.Action pressed)
        {
            if (OnPlayerAttackPressed != null)
            {
                OnPlayerAttackPressed();
            }

            if (pressed != null)
            {
                pressed();
            }
        }

        /// <summary>
        /// Raises the shared OnPlayerAttackReleased first, then the directional release event
        /// passed in.
        /// </summary>
        void AttackReleased(ref System.Action released)
        {
            if (OnPlayerAttackReleased != null)
            {
                OnPlayerAttackReleased();
            }

            if (released != null)
            {
                released();
            }
        }
    }
}
