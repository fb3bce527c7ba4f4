/*
 * Drives a stats screen: Awake reads kills and play time from the StatsMaster on GameMaster, fills
 * the labels, and parks the continue button disabled below view. When AnimationEvent_ScreenVisible
 * is called, a coroutine counts the net experience on the label, then slides the continue button
 * up, enables it and selects it. Each frame the front experience slider eases toward the back
 * slider's value.
 */
using System;
using System.Collections;
using RogueAdventure.Managers;
using NORTEZA;
using NORTEZA.Helpers;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace RogueAdventure.UI
{
    public class Stats : MonoBehaviour
    {
        public Text textKills;
        public Text textTime;
        public Text textExperience;
        public Color experienceGainedPositive;
        public Color experienceGainedNegative;
        public Slider sliderExperienceBack;
        public Slider sliderExperienceFront;
        public GameObject experienceUIEffect;
        public RectTransform experienceStartPos;
        public RectTransform experienceTargetPos;
        
        public RectTransform effectsRect;

        public Button buttonContinue;

        /// <summary>
        /// Cached in Awake, so GameMaster.Instance must already exist and carry a StatsMaster by
        /// then.
        /// </summary>
        private StatsMaster m_StatsMaster;
        
        private Animator m_Anim;

        void Awake()
        {
            m_Anim = GetComponent<Animator>();
            
            buttonContinue.interactable = false;
            // Disabling first stops a second click from calling EnterOutro again.
            buttonContinue.onClick.AddListener(() =>
            {
                buttonContinue.interactable = false;
                GameMaster.Instance.EnterOutro();
            });

            m_StatsMaster = GameMaster.Instance.GetComponent<StatsMaster>();

            textKills.text = m_StatsMaster.enemiesKilled.ToString();
            // gameTime is read as seconds; 75.5 shows as 00:01:15.5000000.
            textTime.text = TimeSpan.FromSeconds(m_StatsMaster.gameTime).ToString();
            textExperience.text = "0";
            
            // Starts at y = -100; ExperienceRoutine later animates it up to y = 10.2.
            buttonContinue.transform.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, -100);
        }

        void Update()
        {
            // Factor 2 * deltaTime closes about 3% of the gap per frame at 60 fps, so the front
            // slider approaches the back value gradually.
            sliderExperienceFront.value = Mathf.Lerp(sliderExperienceFront.value, sliderExperienceBack.value, 2f * Time.deltaTime);
        }

        public void AnimationEvent_ScreenVisible()
        {
            StartCoroutine(ExperienceRoutine());
        }

        IEnumerator ExperienceRoutine()
        {
            Debug.Log("Experience collected: " + m_StatsMaster.experienceCollected);
            Debug.Log("Experience used: " + m_StatsMaster.experienceUsed);

            // With 120 collected and 150 used, the target is -30.
            int targetExperience = m_StatsMaster.experienceCollected - m_StatsMaster.experienceUsed;
            
            Debug.Log("Target: " + targetExperience);
            
            // Stays "0" when the target is exactly zero, since neither loop runs.
            textExperience.text = "0";

            if (targetExperience < 0)
            {
                // Counts 0, -1, down to the target inclusive, 31 steps for -30; ToString supplies
                // the minus sign, and each step waits at least one frame.
                for (int i = 0; i >= targetExperience; i--)
                {
                    textExperience.color = i < 0 ? experienceGainedNegative : experienceGainedPositive;
                    textExperience.text = i.ToString();
                    
                    yield return new WaitForSeconds(0.01f);
                }
            }

            if (targetExperience > 0)
            {
                // i never goes below zero here, so every step shows "+" and the positive color.
                for (int i = 0; i <= targetExperience; i++)
                {
                    string prefix = i < 0 ? "-" : "+";
                    
                    textExperience.color = i < 0 ? experienceGainedNegative : experienceGainedPositive;
                    textExperience.text = prefix + i.ToString();
                    
                    yield return new WaitForSeconds(0.01f);
                }
            }
            
            // Runs only after counting ends; after the 0.75 s slide the callback enables the
            // button and selects it when an EventSystem exists.
            Singleton<UIAnimationHelper>.Instance.AnimateUIElementPosition(buttonContinue.transform.GetComponent<RectTransform>(),
                new Vector2(0f, -100f), new Vector2(0f, 10.2f), 0.75f, () =>
                {
                    buttonContinue.interactable = true;

                    if (EventSystem.current != null)
                    {
                        EventSystem.current.SetSelectedGameObject(buttonContinue.gameObject);
                    }
                });
        }
    }
}
