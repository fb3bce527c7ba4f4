using UnityEngine;

public class LighthouseRotation : MonoBehaviour {
    public float RotationSpeed;
    // Update is called once per frame
    void Update () {
        // Frame-rate independent: RotationSpeed is in degrees per second around world-up.
        transform.Rotate(Vector3.up * RotationSpeed * Time.deltaTime);
    }
}
