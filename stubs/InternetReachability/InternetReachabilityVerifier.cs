// Stand-in for the Internet Reachability Verifier plug-in (the device's network check, not
// rebuilt): the device is online (NetVerified) unless a test sets another status.
using UnityEngine;

public class InternetReachabilityVerifier : MonoBehaviour
{
    public enum Status { Offline, PendingVerification, Error, Mismatch, NetVerified }

    public Status status = Status.NetVerified;
}
