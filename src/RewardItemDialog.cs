/*
 * Reward popup that shows a reward's image and texts, reports the claim and then hides itself. A
 * normal reward plays the Hide animation and DidHide finishes. A chest plays Open, ChestOpen
 * spawns particles on the image, and DidAnimateChest finishes and stops them. Both didClaim and
 * didFinish must be set before the button or the animations fire.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class RewardItemDialog : MonoBehaviour
{
    public GameObject grayOut;
    public Animator animator;
    public Text title, body, button;
    public Image image;

    public Action didFinish;
    public Action<RewardItemData> didClaim;

    public RewardItemData data;

    public bool isChest;

    public GameObject particleEffect;
    private ParticleSystem currentParticle;

    public void SetData (RewardItemData data)
    {
        this.data = data;

        if (image != null) {
            image.sprite = data.sprite;
            // Runs after the sprite is set, so the image takes that sprite's pixel size.
            image.SetNativeSize();

        }
        if (title != null) {
            title.text = data.titleText;
        }
        if (body != null) {
            body.text = data.bodyText;
        }
        if (button != null) {
            button.text = data.buttonText;
        }
    }

    public void Hide ()
    {
        // The gray backdrop disappears at once, before the hide animation plays.
        grayOut.SetActive(false);
        animator.SetTrigger("Hide");
    }

    #region Animation Events

    public void DidHide ()
    {
        // A zero scale hides the dialog without deactivating it.
        transform.localScale = Vector3.zero;
        didFinish();
    }
    #endregion

    #region Event Callback

    public void DidPressButton ()
    {
        // The claim is reported before any animation starts.
        didClaim(data);
        if (isChest) {
            AnimateHide();
        }
        else {
            Hide();
        }
    }

    #endregion

    public void AnimateHide ()
    {
        animator.SetTrigger("Open");
    }

    public void ChestOpen ()
    {
        // Each call creates a new particle instance centred on the reward image.
        currentParticle = Instantiate(particleEffect).GetComponent<ParticleSystem>();
        currentParticle.transform.position = image.transform.position;
        currentParticle.transform.localScale = new Vector3(0.292f, 0.364f, 0.2f);
    }

    public void DidAnimateChest ()
    {
        // ChestOpen must have run first, since the particle stopped here is the one it created.
        transform.localScale = Vector3.zero;
        didFinish();
        currentParticle.Stop();
    }
}
