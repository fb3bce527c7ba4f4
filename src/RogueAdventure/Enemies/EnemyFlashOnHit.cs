/*
 * Makes the enemy blink on non-lethal damage by swapping the renderer's shared material to
 * materialToFlash and back, ignoring hits that arrive mid-blink.
 */
using UnityEngine;
using System.Collections;

namespace RogueAdventure.Enemies {
    public class EnemyFlashOnHit : MonoBehaviour {
    	public int timesToFlash;
    	public float timeBetweenFlashes;
    	public Renderer rendererToFlash;
    	public Material materialToFlash;

    	private bool m_IsFlashing;

    	void OnEnable () {
    		GetComponent<EnemyHealth>().OnDamage += HandleTakeDamage;
    	}

    	void OnDisable() { 
    		GetComponent<EnemyHealth>().OnDamage -= HandleTakeDamage;
    	}

    	void HandleTakeDamage() {
    		if(!m_IsFlashing) { 
    			StartCoroutine(FlashOnHit());
            }
    	}

    	/// <summary>
    	/// Each cycle is two waits, so 3 flashes at 0.1 seconds last 0.6 seconds; the final
    	/// assignment restores the original material even when timesToFlash is zero.
    	/// </summary>
    	IEnumerator FlashOnHit() {
    		m_IsFlashing = true;
			Material defaultMaterial = rendererToFlash.sharedMaterial;
			for ( int i = 0; i < timesToFlash; i++ ) {
				rendererToFlash.sharedMaterial = materialToFlash;
				yield return new WaitForSeconds( timeBetweenFlashes );
				rendererToFlash.sharedMaterial = defaultMaterial;
				yield return new WaitForSeconds( timeBetweenFlashes );
			}
			rendererToFlash.sharedMaterial = defaultMaterial;
			m_IsFlashing = false;
        }
    }
}
