/*
 * Holds a badge image, badge sprites per membership type and a button. LoadShop opens the shop
 * through the game manager.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class MembershipBadge : MonoBehaviour
{
    public Image membershipBadge;
    public List<MembershipBadgePair> badgeSprites;
    public Button badgeButton;

    void Start ()
    {
        SetMembershipBadge();
    }

    void OnDisable ()
    {
    }

    private void SetMembershipBadge ()
    {
    }

    #region Event Callback

    public void LoadShop ()
    {
        Grid.gameManager.LoadShop();
    }

    #endregion
}

/// <summary>
/// Serializable pair linking a membership type to its badge sprite.
/// </summary>
[System.Serializable]
public class MembershipBadgePair
{
    public MembershipType membershipType;
    public Sprite badgeSprite;
}
