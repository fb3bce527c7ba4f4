using UnityEngine;
using UnityEngine.UI;
using NORTEZA;

namespace RogueAdventure.UI
{
    /// <summary>
    /// Shows charge as a row of coloured images, and swaps to a reload slider while reloading.
    /// </summary>
    public class UIHUDPowerCapcity : MonoBehaviour
    {
        //Power Animation
        public RectTransform powerAnimationTrans;

        //Power Holder
        public RectTransform powerHolder;

        //Power Object
        public GameObject powerObject;

        //Power Reload Slider
        public Slider sliderReload;

        //Power Color
        public Color powerColorAvailable;
        public Color powerColorUsed;

        private bool m_InReloadMode;
        private Animator m_Anim;

        void OnEnable()
        {
            PlayerAttack.OnPowerCapacityChanged += HandlePowerCapcityChange;
            PlayerAttack.OnPlayerAttackReload += HandleReload;
        }

        void OnDisable()
        {
            PlayerAttack.OnPowerCapacityChanged -= HandlePowerCapcityChange;
            PlayerAttack.OnPlayerAttackReload -= HandleReload;
        }

        void Awake()
        {
            m_Anim = GetComponent<Animator>();
        }

        //------POWER CAPCITY
        private void HandlePowerCapcityChange(int currentPower, int maxPower)
        {
            //1. If powerHolder child count isn't the same as our maxPower, then we need to update
            //our power capacity by creating new images in the power holder
            if (powerHolder.childCount != maxPower)
            {
                UpdatePowerCapacity(maxPower);
            }

            //2. if our current power captity (child number) is smaller than max power, then
            //we will use that image, and make the color as the power used color, if not then
            //we will color the image with the availible color.
            for (int i = 0; i < maxPower; i++)
            {
                powerHolder.GetChild(powerHolder.childCount - maxPower + i).GetComponent<Image>().color = i < currentPower ? powerColorAvailable : powerColorUsed;
            }
        }

        /// <summary>
        /// Destroy is deferred to the end of the frame, so the old children still count in
        /// childCount while the new ones are added.
        /// </summary>
        private void UpdatePowerCapacity(int maxPower)
        {
            //1. We have to clear the list first
            for (int i = 0; i < powerHolder.childCount; i++)
            {
                Destroy(powerHolder.GetChild(i).gameObject);
            }

            //2. We wil then create the object with a certain power capacity
            for (int i = 0; i < maxPower; i++)
            {
                GameObject powerObj = powerObject.InstantiateToParent(powerHolder);
                powerObj.transform.localScale = Vector3.one;
            }
        }

        private void HandleReload(bool isReloading, float currentValue)
        {
            //1. Is player currently reloading False (no reload happening), we will
            //disable the power holder animation with the image object, and we will
            //activate the slider reload object
            if (isReloading && !m_InReloadMode)
            {
                m_Anim.SetTrigger("Recharge");
                m_InReloadMode = true;

                powerHolder.gameObject.SetActive(false);
                sliderReload.gameObject.SetActive(true);
            }

            //2. Otherwise if reload ended, we will go back to powerHolder object and
            //deactive slider
            else if (!isReloading && m_InReloadMode)
            {
                m_Anim.SetTrigger("RechargeEnd");
                m_InReloadMode = false;

                powerHolder.gameObject.SetActive(true);
                sliderReload.gameObject.SetActive(false);

            }

            //3. Set the slider value
            sliderReload.value = currentValue;
        }
    }
}
