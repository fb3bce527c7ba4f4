using UnityEngine;

public class RotateAround : MonoBehaviour {

	public Transform Target;
	protected Vector3 m_TargetPosition;
	public float Speed = 1.0f;

	// Use this for initialization
	private void Start () {
		// The position is read once here, so the orbit centre stays where the target stood at
		// start even if the target moves later.
		m_TargetPosition = Target.position;
	}

	// Update is called once per frame
	private void Update () {
		// Speed is in degrees per second around world up.
		transform.RotateAround(m_TargetPosition, Vector3.up, Time.deltaTime * Speed);
	}
}
