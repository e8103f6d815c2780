/*
 * Turns Unity's OnJointBreak message into a serializable UnityEvent that listeners set in the
 * Inspector can hear. The Joint argument is always passed as null, so listeners receive only the
 * break force.
 */
using UnityEngine;
using UnityEngine.Events;

public class JointBreakForwarder : MonoBehaviour
{
    [System.Serializable]
    public class JoinBreakEvent : UnityEvent<Joint, float> { }

    public JoinBreakEvent jointDidBreak;

    void OnJointBreak(float breakForce)
    {
        if (jointDidBreak != null)
        {
            jointDidBreak.Invoke(null, breakForce);
        }
    }
}
