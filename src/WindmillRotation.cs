using UnityEngine;

public class WindmillRotation : MonoBehaviour {
    public float RotationSpeed;
    // Update is called once per frame
    void Update()
    {
        // RotationSpeed is degrees per second about the local forward axis.
        transform.Rotate(Vector3.forward * RotationSpeed * Time.deltaTime);
    }
}
