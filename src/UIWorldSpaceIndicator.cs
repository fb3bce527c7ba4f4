/*
 * Floating text indicator: Start gives its Rigidbody a random impulse and scales the text in from
 * zero. SetText sets text and color, then after the given delay shrinks the text and destroys the
 * object.
 */
using NORTEZA;
using NORTEZA.Helpers;
using UnityEngine;
using UnityEngine.UI;

public class UIWorldSpaceIndicator : MonoBehaviour
{
    public float forceMax, forceMin, yRandomMin, yRandomMax, randomRange, lifeTime;
    public Text textIndicator;
    Rigidbody m_RigidBody;

    void Awake()
    {
        m_RigidBody = GetComponent<Rigidbody>();
    }

    void Start()
    {
        float xRand = Random.Range(-randomRange, randomRange);
        float zRand = Random.Range(-randomRange, randomRange);
        float yRand = Random.Range(yRandomMin, yRandomMax);

        // Subtracting position leaves just the random offset; offset (0.5, 2, -0.5) times force 3
        // gives impulse (1.5, 6, -1.5).
        m_RigidBody.AddForce((new Vector3(transform.position.x + xRand, transform.position.y + yRand, transform.position.z + zRand) - transform.position) * Random.Range(forceMin, forceMax), ForceMode.Impulse);

        Singleton<UIAnimationHelper>.Instance.AnimateUIElementScale(textIndicator.rectTransform, Vector2.zero, Vector2.one, 0.5f, null);
    }

    public void SetText(string text, Color color, float lifeTime)
    {
        textIndicator.color = color;
        textIndicator.text = text;

        Invoke("DestroyThis", lifeTime);
    }

    void DestroyThis()
    {
        Singleton<UIAnimationHelper>.Instance.AnimateUIElementScale(textIndicator.rectTransform, Vector2.one, Vector2.zero,
            0.2f, () => { Destroy(gameObject); });
    }
}
