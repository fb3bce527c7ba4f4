/*
 * A Door ignores players until Open is called. On first entry it collects every leftover
 * experience orb. With a shuttle animator it freezes the player, slides them to the door, plays
 * both enter animations and loads the store after loadLevelDelay; without one it loads the store
 * at once.
 */
using System.Collections;
using UnityEngine;

namespace RogueAdventure.Objects
{
    /// <summary>
    /// Once opened, sends the player to the shop on contact; m_Executed makes this happen at most
    /// once.
    /// </summary>
    public class Door : MonoBehaviour
    {
        public Animator ShuttleAnimator;

        public float enterShuttleDelay = 1;
        public float loadLevelDelay;

        bool m_IsOpen;
        bool m_Executed;

        /// <summary>
        /// Slide state written by EnterSHuttleDelay and read each frame by Update.
        /// </summary>
        Vector3 m_LerpStart;
        Transform m_LerpTrans;
        bool m_Lerping;
        float m_LerpStartTime;

        public void Open()
        {
            m_IsOpen = true;
        }

        void OnTriggerEnter(Collider col)
        {
            if (m_Executed || !m_IsOpen)
                return;

            if (col.tag == "Player")
            {
                EnterShuttle();
            }
        }
        void EnterShuttle()
        {
            Debug.Log("Door: Player entered");
            // Set first so that later trigger contacts return early.
            m_Executed = true;
            ExperienceOrb[] expOrbs = FindObjectsOfType<ExperienceOrb>();
            for (int i = 0; i < expOrbs.Length; i++)
            {
                expOrbs[i].Collect();
            }

            if (ShuttleAnimator != null)
            {
                StartCoroutine(EnterSHuttleDelay());
            }
            else
            {
                LoadLevel();
            }
        }

        // Update is called once per frame
        void Update()
        {
            if (m_Lerping)
            {
                // The factor grows at 2 per second, so the player reaches the door's x and z at
                // height 0 after 0.5 s; after 0.25 s they are halfway. Lerp clamps the factor
                // beyond 1.
                m_LerpTrans.position = Vector3.Lerp(m_LerpStart, new Vector3(transform.position.x, 0, transform.position.z), (Time.time - m_LerpStartTime) * 2);
            }
        }

        IEnumerator EnterSHuttleDelay()
        {
            PlayerCharacter character = GameMaster.Instance.CurrentPlayer.GetComponent<PlayerCharacter>();
            character.DisableInput();
            character.GetComponent<CharacterController>().Move(Vector3.zero);
            
            // Turns the player to face world +X before entering the shuttle.
            character.transform.forward = Vector3.right;

            m_LerpStart = character.transform.position;
            m_LerpTrans = character.transform;
            m_LerpStartTime = Time.time;
            m_Lerping = true;

            yield return new WaitForSeconds(enterShuttleDelay);

            m_Lerping = false;
            character.Anim.SetTrigger("enter");
            ShuttleAnimator.SetTrigger("PlayerEnterShuttle");
            // Invoke looks up LoadLevel by its name string, so renaming that method makes this
            // call find nothing.
            Invoke("LoadLevel", loadLevelDelay);
        }

        void LoadLevel()
        {
            GameMaster.Instance.EnterStore();
        }
    }
}
