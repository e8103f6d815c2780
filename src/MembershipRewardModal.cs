/*
 * Holds a text label for a membership's remaining days.
 */
using UnityEngine;
using UnityEngine.UI;

public class MembershipRewardModal : MonoBehaviour
{
    public Text daysLeft;
    
    void Start ()
    {
        
    }
}
