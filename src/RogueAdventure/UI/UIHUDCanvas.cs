/*
 * Drives the in-game HUD as a singleton. It slides the experience, health, recharge, level and
 * menu panels between hidden and visible anchored positions through UIAnimationHelper. It mirrors
 * player state pushed to it by static events from PlayerAttack, PlayerHealth and ExperienceOrb,
 * subscribed in OnEnable and dropped in OnDisable. Ammo is shown as one child of bulletHolder per
 * charge: the bullets are rebuilt when the maximum changes, hidden one by one as shots are spent,
 * and refilled bullet by bullet during a reload. Update toggles a pause menu on the Esc action,
 * and ShowRespawnWindow runs a chained animation whose completion callbacks decide which button is
 * enabled and focused.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using NORTEZA;
using NORTEZA.Helpers;
using RogueAdventure.Objects;

namespace RogueAdventure.UI
{
    public class UIHUDCanvas : Singleton<UIHUDCanvas>
    {
        //Experience
        [Header("Experience")]
        public RectTransform rtExperience;
        /// <summary>
        /// Each hidden/visible pair is the two ends of a panel's slide: ShowHUD animates from
        /// hidden to visible and HideHUD the reverse.
        /// </summary>
        public Vector2 experienceHiddenPosition;
        public Vector2 experienceVisiblePosition;
        public Text experienceText;

        //Health
        [Space]
        [Header("Health")]
        public RectTransform rtHealth;
        public Vector2 healthHiddenPosition;
        public Vector2 healthVisiblePosition;
        public RectTransform rtHealthIcon;
        public Text healthText;

        //Recharge
        [Header("Recharge")]
        [Space]
        public RectTransform rtRecharge;
        public Vector2 rechargeHiddenPosition;
        public Vector2 rechargeVisiblePosition;
        /// <summary>
        /// Instantiated once per charge under bulletHolder, whose child count then stands for the
        /// maximum charge in UpdateRecharge and in the per-bullet reload time.
        /// </summary>
        public GameObject bulletPrefab;
        public RectTransform bulletHolder;

        //Current Level
        [Header("Current Level")]
        [Space]
        public RectTransform rtCurrentLevel;
        public Vector2 currentLevelHiddenPosition;
        public Vector2 currentLevelVisiblePosition;
        public Text currentLevelText;

        //Current Wave
        [Header("Current Wave")]
        [Space]
        public RectTransform rtCurrentWave;
        public Vector2 currentWaveHiddenPosition;
        public Vector2 currentWaveVisiblePosition;
        public Text currentWaveText;

        //Menu
        [Header("Menu")]
        [Space]
        public RectTransform rtMenu;
        public Vector2 menuHiddenPosition;
        public Vector2 menuVisiblePosition;

        [Header("RespawnWindow")]
        [Space]
        public RectTransform rtRespawnWindow;
        public Vector2 respawnHiddenPosition;
        public Vector2 respawnVisiblePosition;

        /// <summary>
        /// Filled from 0 up to the player's experience, capped at 100, once the respawn window has
        /// slid in.
        /// </summary>
        public Slider respawnWindowSliderExperience;
        public RectTransform respawnWindowSliderTarget;
        public Button respawnWindowButtonRespawn;
        public Button respawnWindowButtonReturnHome;
        /// <summary>
        /// Pulsed from 1.5x down to normal scale only when the slider reaches 100.
        /// </summary>
        public Image respawnVaccineIcon;

        [Header("Effects")]
        [Space]
        public RectTransform rtEffects;
        public RectTransform rtExperienceEffectTracker;

        [Header("MenuPanel")]
        [Space]
        public RectTransform rtMenuPanel;
        public Button buttonMenuPanel;
        private bool m_MenuVisible;
        /// <summary>
        /// Handle to the running CreateNewBulletAmount, so a later max-charge change can stop it
        /// before it finishes adding bullets.
        /// </summary>
        private Coroutine m_BulletCreation;

        //EVENTS
        public static event Action OnHUDLoaded;

        /// <summary>
        /// Slides the panels in once at scene start and snaps the respawn window off-screen without
        /// animating it.
        /// </summary>
        private void Start()
        {
            ShowHUD();
            SetRespawnWindowHidden();
        }

        /// <summary>
        /// The events are static and outlive this object, so each subscription here is matched by
        /// an unsubscribe in OnDisable; without that, a disabled or destroyed HUD would still be
        /// called.
        /// </summary>
        private void OnEnable()
        {
            PlayerAttack.OnPowerCapacityChanged += UpdateRecharge;
            PlayerAttack.OnPlayerAttackReload += HandlePlayerReload;
            PlayerHealth.OnPlayerHealthIncreased += HandleHealthIncrease;
            PlayerHealth.OnPlayerHealthDecreased += HandleHealthDecrease;
            ExperienceOrb.OnExperienceOrbConsumed += HandleExperienceOrbConsumed;
        }

        private void OnDisable()
        {
            PlayerAttack.OnPowerCapacityChanged -= UpdateRecharge;
            PlayerAttack.OnPlayerAttackReload -= HandlePlayerReload;
            PlayerHealth.OnPlayerHealthIncreased -= HandleHealthIncrease;
            PlayerHealth.OnPlayerHealthDecreased -= HandleHealthDecrease;
            ExperienceOrb.OnExperienceOrbConsumed -= HandleExperienceOrbConsumed;
        }

        private void Update()
        {
            // The system player's Esc action toggles the pause panel, and the panel's active state
            // is the only record of whether the game is paused.
            if (Rewired.ReInput.players.GetSystemPlayer().GetButtonDown("Esc"))
            {
                if (rtMenuPanel.gameObject.activeSelf)
                {
                    // Closing restores normal time, clears UI focus and removes the quit listener,
                    // so the button does nothing while hidden.
                    Time.timeScale = 1f;
                    rtMenuPanel.gameObject.SetActive(false);

                    if (UnityEngine.EventSystems.EventSystem.current != null)
                    {
                        UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);
                    }

                    buttonMenuPanel.onClick.RemoveAllListeners();
                }

                else
                {
                    // Opening sets timeScale to 0 to freeze time-scaled updates. Listeners are
                    // cleared before the quit action is added so repeated openings don't stack
                    // quit calls, and the button is focused so a keyboard or gamepad can press it.
                    Time.timeScale = 0;
                    buttonMenuPanel.onClick.RemoveAllListeners();
                    buttonMenuPanel.onClick.AddListener(()=> { Application.Quit(); });

                    rtMenuPanel.gameObject.SetActive(true);

                    if (UnityEngine.EventSystems.EventSystem.current != null)
                    {
                        UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(buttonMenuPanel.gameObject);
                    }
                }
            }
        }

        public void ShowHUD()
        {
            UIAnimationHelper.Instance.AnimateUIElementPosition(rtExperience, experienceHiddenPosition, experienceVisiblePosition, 1f);
            UIAnimationHelper.Instance.AnimateUIElementPosition(rtHealth, healthHiddenPosition, healthVisiblePosition, 1f);
            UIAnimationHelper.Instance.AnimateUIElementPosition(rtRecharge, rechargeHiddenPosition, rechargeVisiblePosition, 1f);
            // The wave panel is only snapped to its hidden position here; it is not animated in.
            rtCurrentWave.anchoredPosition = currentWaveHiddenPosition;

            UIAnimationHelper.Instance.AnimateUIElementPosition(rtCurrentLevel, currentLevelHiddenPosition, currentLevelVisiblePosition, 0.5f, () => { });

            UIAnimationHelper.Instance.AnimateUIElementPosition(rtMenu, menuHiddenPosition, menuVisiblePosition, 1f);

            // If GameMaster doesn't exist yet, the experience text keeps whatever it already
            // showed.
            if (GameMaster.Instance != null)
            {
                experienceText.text = GameMaster.Instance.Player.experience.ToString();
            }

            //EVENTS
            OnHUDLoaded?.Invoke();
        }

        /// <summary>
        /// Reverses ShowHUD for the same five panels; the wave panel is left where it is and no
        /// event is raised.
        /// </summary>
        public void HideHUD()
        {
            UIAnimationHelper.Instance.AnimateUIElementPosition(rtExperience, experienceVisiblePosition, experienceHiddenPosition, 1f);
            UIAnimationHelper.Instance.AnimateUIElementPosition(rtHealth, healthVisiblePosition, healthHiddenPosition, 1f);
            UIAnimationHelper.Instance.AnimateUIElementPosition(rtRecharge, rechargeVisiblePosition, rechargeHiddenPosition, 1f);

            UIAnimationHelper.Instance.AnimateUIElementPosition(rtCurrentLevel, currentLevelVisiblePosition, currentLevelHiddenPosition, 0.5f, () => { });

            UIAnimationHelper.Instance.AnimateUIElementPosition(rtMenu, menuVisiblePosition, menuHiddenPosition, 1f);
        }

        /// <summary>
        /// Both buttons stay disabled until the animation chain finishes, so the player can't
        /// respawn or leave mid-animation.
        /// </summary>
        public void ShowRespawnWindow()
        {
            respawnWindowButtonRespawn.interactable = false;
            respawnWindowButtonReturnHome.interactable = false;

            // The slider maximum equals the 100-experience threshold that unlocks Respawn.
            respawnWindowSliderExperience.maxValue = 100f;

            UIAnimationHelper.Instance.AnimateUIElementPosition(rtRespawnWindow, respawnHiddenPosition, respawnVisiblePosition, 0.75f, () =>
            {
                // Caps the fill at 100: with 40 experience the target is 40, and with 250 it is
                // 100.
                int targetValue = (GameMaster.Instance.Player.experience < 100.0f) ? GameMaster.Instance.Player.experience : 100;
                UIAnimationHelper.Instance.AnimateUISliderValue(respawnWindowSliderExperience, 0, targetValue, 0.01f, () =>
                {
                    respawnWindowButtonReturnHome.interactable = true;

                    // Only a full slider unlocks Respawn, after the vaccine icon shrinks from 1.5x
                    // to normal over 0.3 seconds. Otherwise focus goes to Return Home, the only
                    // usable button.
                    if (targetValue == 100)
                    {
                        UIAnimationHelper.Instance.AnimateUIElementScale(respawnVaccineIcon.rectTransform, Vector2.one * 1.5f, Vector2.one, 0.3f, () =>
                        {
                            respawnWindowButtonRespawn.interactable = true;

                            if (UnityEngine.EventSystems.EventSystem.current != null)
                            {
                                UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(respawnWindowButtonRespawn.gameObject);
                            }
                        });
                    }

                    else
                    {
                        if (UnityEngine.EventSystems.EventSystem.current != null)
                        {
                            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(respawnWindowButtonReturnHome.gameObject);
                        }
                    }
                });
            });
        }

        /// <summary>
        /// Slides the window out over the same 0.75 seconds; the button states set by
        /// ShowRespawnWindow are left unchanged.
        /// </summary>
        public void HideRespawnWindow()
        {
            UIAnimationHelper.Instance.AnimateUIElementPosition(rtRespawnWindow, respawnVisiblePosition, respawnHiddenPosition, 0.75f);
        }

        //--HUD------------
        private void SetHUDToVisible()
        {
        }

        private void SetHUDToHidden()
        {
        }

        //--RESPAWN WINDOW------------
        private void SetRespawnWindowHidden()
        {
            // Places the window immediately with no animation; Start uses this so the window
            // begins off-screen.
            rtRespawnWindow.anchoredPosition = respawnHiddenPosition;
        }

        private void SetRespawnWindowVisible()
        {
            rtRespawnWindow.anchoredPosition = respawnVisiblePosition;
        }

        //--RECHARGE------------
        private void HandlePlayerReload(bool isReloading, float reloadTime)
        {
            // Only the start of a reload is animated here; the end notification is ignored.
            if (isReloading)
            {
                // Reload time is split evenly over the bullets shown, e.g. 3 seconds over 6
                // bullets gives 0.5 seconds per bullet.
                float singleBulletReloadTime = reloadTime / bulletHolder.childCount;
                StartCoroutine(ReloadAnimation(singleBulletReloadTime));
            }
        }

        //Init Recharge
        public void InitRecharge(int currentCharge, int maxCharge)
        {
            //1. Reset Bullets
            for (int i = 0; i < bulletHolder.childCount; i++)
            {
                // Destroy removes objects at the end of the frame, so childCount stays fixed
                // during this loop and every existing child is reached.
                Destroy(bulletHolder.GetChild(i).gameObject);
            }

            // Creates one bullet per maximum charge, each reset to unit scale under the holder;
            // currentCharge is not used, so no bullet is hidden here.
            for (int i = 0; i < maxCharge; i++)
            {
                GameObject bulletObj = bulletPrefab.InstantiateToParent(bulletHolder);
                bulletObj.transform.localScale = Vector3.one;
            }
        }

        /// <summary>
        /// Uses the same pulse effect as the health increase and decrease events.
        /// </summary>
        public void InitHealth(int currentHealth)
        {
            AnimateHealthEffect(currentHealth);
        }

        /// <summary>
        /// Handles each power capacity change: a changed maximum rebuilds the bullets, and
        /// otherwise a lower current charge hides the spent bullet.
        /// </summary>
        public void UpdateRecharge(int currentCharge, int maxCharge)
        {
            //Check if we don't have the same holder child count as max charge from the PlayerAttack class
            if (bulletHolder.childCount != maxCharge)
            {
                //3. Reset Bullets
                for (int i = 0; i < bulletHolder.childCount; i++)
                {
                    Destroy(bulletHolder.GetChild(i).gameObject);
                }

                //--4. Instantiate a new amount of bullets from the max charge
                if (m_BulletCreation != null)
                {
                    // Stopping any unfinished build keeps two coroutines from adding bullets at
                    // the same time.
                    StopCoroutine(m_BulletCreation);
                }
                // The new bullets appear one at a time, and only those at indices below
                // currentCharge show their image.
                m_BulletCreation = StartCoroutine(CreateNewBulletAmount(currentCharge, maxCharge));
            }

            //5. If and only If currentCharge is smaller than maxCharge
            //(otherwise we'll reset our animation back to the starting point)
            else if (currentCharge < maxCharge)
            {
                //6. get the bullet object at the current charge index, because we will 
                //be disabling this bullet after use
                GameObject bullet = bulletHolder.GetChild(currentCharge).gameObject;
                // The child at index currentCharge is the bullet just spent. With 6 maximum and 5
                // left, child 5 (the last) is hidden; later shots hide lower indices, so the
                // bullets empty from the end.
                bullet.GetComponent<Image>().enabled = false;
            }

            //0. Max Charge is what we can use and shoot
            //1. Current Charge is what we have in the current clip
        }

        //Coroutines-------

        //Reload Animation
        private IEnumerator ReloadAnimation(float singleBulletReloadTime)
        {
            // Refills the bullets from first to last, waiting for each scale animation's callback
            // before starting the next, so the whole refill takes about the reload time.
            Image[] bulletImages = new Image[bulletHolder.childCount];
            for (int i = 0; i < bulletHolder.childCount; i++)
            {
                bool canContinue = false;
                Image bulletImage = bulletHolder.GetChild(i).GetComponent<Image>();
                bulletImage.enabled = true;
                // Bullets come back faint at alpha 0.2 and stay that way until every one has grown
                // back.
                bulletImage.color = new Color(bulletImage.color.r, bulletImage.color.g, bulletImage.color.b, 0.2f);
                bulletImages[i] = bulletImage;

                UIAnimationHelper.Instance.AnimateUIElementScale(bulletHolder.GetChild(i).GetComponent<RectTransform>(), Vector2.zero, Vector2.one, singleBulletReloadTime,
                () => { canContinue = true; });

                while (!canContinue)
                {
                    yield return null;
                }
            }

            // Once every bullet has grown, all are set back to full opacity together.
            for (int i = 0; i < bulletImages.Length; i++)
            {
                bulletImages[i].color = new Color(bulletImages[i].color.r, bulletImages[i].color.g, bulletImages[i].color.b, 1f);
            }
        }

        //Create New Bullet Amount
        private IEnumerator CreateNewBulletAmount(int currentCharge, int maxCharge)
        {
            // Each new bullet grows from zero to full size over 0.15 seconds before the next is
            // created, so 6 bullets take about 0.9 seconds.
            for (int i = 0; i < maxCharge; i++)
            {
                //2. Instantiate a new amount of bullets from the max charge
                GameObject bulletObj = bulletPrefab.InstantiateToParent(bulletHolder);
                // With 4 current and 6 max, bullets 0–3 show and 4–5 stay hidden, matching the
                // indexing UpdateRecharge uses when hiding spent bullets.
                bulletObj.GetComponent<Image>().enabled = i < currentCharge;
                bool canContinue = false;
                UIAnimationHelper.Instance.AnimateUIElementScale(bulletObj.GetComponent<RectTransform>(), Vector2.zero, Vector2.one, 0.15f,
                () => { canContinue = true; });

                while (!canContinue)
                {
                    yield return null;
                }
            }
        }

        //Handle Health
        private void HandleHealthDecrease(int currentHealth)
        {
            AnimateHealthEffect(currentHealth);
        }

        private void HandleHealthIncrease(int currentHealth)
        {
            AnimateHealthEffect(currentHealth);
        }

        //Other
        private void AnimateHealthEffect(int currentHealth)
        {
            // Sets the number first, then pulses the icon to twice its size over 0.5 seconds. The
            // callback snaps the icon back and gives the text a 1.5x pulse of 0.15 seconds, so the
            // two effects run one after the other.
            healthText.text = currentHealth.ToString();
            UIAnimationHelper.Instance.AnimateUIElementScale(rtHealthIcon, Vector2.one, Vector2.one * 2f, 0.5f, () =>
            {
                // Resets the scale explicitly so the icon ends at normal size rather than at the
                // 2x end value of the animation.
                rtHealthIcon.localScale = Vector2.one;

                RectTransform healthTextRect = healthText.GetComponent<RectTransform>();
                UIAnimationHelper.Instance.AnimateUIElementScale(healthTextRect, Vector2.one, Vector2.one * 1.5f, 0.15f, () =>
                {
                    healthTextRect.localScale = Vector2.one;
                });
            });
        }

        private void HandleExperienceOrbConsumed(int experience)
        {
            experienceText.text = experience.ToString();
        }
    }
}
