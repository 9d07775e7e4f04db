using UnityEngine;

public class TorqueStabilizer : MonoBehaviour {

    /// Stabilizer value, the higher, the more stable your rigidbody will be
    public float stability = 0.3f;
    /// Speed of the stabilizer. Higher speed will make your body feel less heavy
    public float speed = 2;

  
    void FixedUpdate() {

        //calculate the "leftover" axis
        Vector3 axis = Quaternion.AngleAxis(rigidbody.angularVelocity.magnitude * Mathf.Rad2Deg * stability / speed, rigidbody.angularVelocity) * transform.up;

        //turn it 90 degrees so it can act like a gravity vector
        Vector3 torque = Vector3.Cross(axis, Vector3.up);


        //add torque towards the "leftover" axis
        rigidbody.AddTorque(torque * speed);
    }
}
