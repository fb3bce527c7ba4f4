/*
 * Shows an image while the player reloads and drains its fill from full to empty over the reload
 * time; the image is hidden when the reload-ended event arrives.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace RogueAdventure.UI
{
    public class UIPlayerReloadingSlider : MonoBehaviour
    {
        public Image imageReload;

        void OnEnable()
        {
            PlayerAttack.OnPlayerAttackReload += HandleReload;
        }

        void OnDisable()
        {
            PlayerAttack.OnPlayerAttackReload -= HandleReload;
        }

        private void HandleReload(bool isReloading, float reloadTime)
        {
            if(isReloading)
            {
                imageReload.gameObject.SetActive(true);
                StartCoroutine(ReloadAnimation(reloadTime));
            }

            else
            {
                imageReload.gameObject.SetActive(false);
            }
        }

        private IEnumerator ReloadAnimation(float time)
        {
            float duration = time;
            while (duration >= 0f)
            {
                // The fill tracks the fraction of time left: with time 2 and 1.5 seconds
                // remaining, t = 1 - 0.75 = 0.25, so the fill is 0.75.
                imageReload.fillAmount = Mathf.Lerp(1f, 0f, 1f - (duration / time));
                duration -= Time.deltaTime;

                yield return null;
            }
        }
        
    }
}
