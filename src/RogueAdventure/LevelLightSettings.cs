/*
 * Fades the scene's ambient light intensity from a start value to a target value over
 * intensityLerpTime seconds once the level starts.
 */
using UnityEngine;

namespace RogueAdventure {
    public class LevelLightSettings : MonoBehaviour {
        public float ambientIntensityStart;
        public float ambientIntensityTarget;
        public float intensityLerpTime;

        private float m_CurrentIntensityLerpTime;

        void Start() {
            RenderSettings.ambientIntensity = ambientIntensityStart;
        }

        void Update () {
            // Stops once elapsed time reaches the duration; Mathf.Lerp clamps its factor, so the
            // last frame lands on the target. Example: start 0.2, target 1 and duration 2 give 0.6
            // after one second.
            if (m_CurrentIntensityLerpTime / intensityLerpTime < 1f) {
                m_CurrentIntensityLerpTime += Time.deltaTime;
                RenderSettings.ambientIntensity = Mathf.Lerp(ambientIntensityStart, ambientIntensityTarget, m_CurrentIntensityLerpTime / intensityLerpTime);
            }
        }
    }
}
