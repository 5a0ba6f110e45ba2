// Stand-in for the Unity engine (UnityEngine.Rigidbody): keeps its state; there is no simulation.
namespace UnityEngine
{
  public class Rigidbody : Component
  {
    public Vector3 velocity { get; set; }
    public Vector3 angularVelocity { get; set; }
    public float mass { get; set; } = 1f;
    public float drag { get; set; }
    public float angularDrag { get; set; } = 0.05f;
    public bool useGravity { get; set; } = true;
    public bool isKinematic { get; set; }
    public bool freezeRotation { get; set; }
    public RigidbodyConstraints constraints { get; set; }

    public Vector3 position
    {
      get { return transform.position; }
      set { transform.position = value; }
    }

    public Quaternion rotation
    {
      get { return transform.rotation; }
      set { transform.rotation = value; }
    }

    public void MovePosition (Vector3 position) { transform.position = position; }
    public void MoveRotation (Quaternion rot) { transform.rotation = rot; }
    public void AddForce (Vector3 force) { }
    public void AddForce (Vector3 force, ForceMode mode) { }
    public void AddTorque (Vector3 torque) { }
    public void AddTorque (Vector3 torque, ForceMode mode) { }
    public void AddExplosionForce (float explosionForce, Vector3 explosionPosition, float explosionRadius) { }
    public void Sleep () { }
    public void WakeUp () { }
    public bool IsSleeping () { return false; }
  }
}
