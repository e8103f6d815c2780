/*
 * Plays a squash-and-stretch bounce on the object's X and Y scale using nested coroutines. Bounce
 * and MiniBounce stop any running bounce, then start an outer routine that chains AnimateTo steps.
 * bounceRoutine and innerBounce hold the running outer and inner coroutines so StopBounce can halt
 * both. The remainder field carries each step's overshoot into the next step, which keeps the pace
 * even.
 */
using UnityEngine;
using System.Collections;

public class JellyBouncer : MonoBehaviour
{
    private Coroutine bounceRoutine;
    private Coroutine innerBounce;

    // percent of scale it will go to during bounce
    [SerializeField]
    private float maxScaleOffset = 0.2f;
    // speed of bounce
    [SerializeField]
    private float startBounceScale = 50.0f;
    // every bounce the scale offset gets scaled by this, until it drops to 0.05
    [SerializeField]
    private float scaleGrowth = 0.7f;
    // every bounce the bounce scale gets scaled by this
    [SerializeField]
    private float bounceGrowth = 0.7f;

    private float scaleOffset;
    private float bounceScale;
    /// <summary>
    /// Seconds left over after the previous step reached its target; AnimateTo starts the next step
    /// that far along.
    /// </summary>
    private float remainder;

    public void StopBounce()
    {
        if (bounceRoutine != null)
        {
            StopCoroutine(bounceRoutine);
            bounceRoutine = null;
        }

        if(innerBounce != null)
        {
            StopCoroutine(innerBounce);
            innerBounce = null;
        }
    }

    public void Bounce()
    {
        StopBounce();
        bounceRoutine = StartCoroutine(BounceFrom());
    }

    IEnumerator BounceFrom()
    {

        scaleOffset = maxScaleOffset;
        bounceScale = startBounceScale;
        remainder = 0.0f;
		// The first step squashes X and stretches Y by the full offset, for example to 0.8 by 1.2
		// with the default 0.2.
		innerBounce = StartCoroutine(AnimateTo(1.0f - scaleOffset, 1.0f + scaleOffset, bounceScale));
        yield return innerBounce;
        innerBounce = null;

        bool up = true;

        // With the defaults the offset runs 0.2, 0.14, 0.098 and 0.0686, and then 0.048 ends the
        // loop after four half-speed swings. A scaleGrowth of 1 or more would never end the loop.
        while (scaleOffset > 0.05f)
        {
            if (up)
            {
                innerBounce = StartCoroutine(AnimateTo(1.0f + scaleOffset, 1.0f - scaleOffset, bounceScale * 0.5f));
                yield return innerBounce;
                innerBounce = null;
            }
            else
            {
                innerBounce = StartCoroutine(AnimateTo(1 - scaleOffset, 1 + scaleOffset, bounceScale * 0.5f));
                yield return innerBounce;
                innerBounce = null;
            }

            up = !up;
            scaleOffset *= scaleGrowth;
            bounceScale *= bounceGrowth;
            yield return null;
        }

        innerBounce = StartCoroutine(AnimateTo(1, 1, bounceScale));
        yield return innerBounce;
        innerBounce = null;
        transform.localScale = Vector3.one;
        yield return null;
        bounceRoutine = null;
    }

    IEnumerator AnimateTo(float xScale, float yScale, float progressScale)
    {

        var startX = transform.localScale.x;
        var startY = transform.localScale.y;
        float progress = remainder * progressScale;

        while (progress < 1.0f)
        {
            progress += progressScale * Time.deltaTime;

            if (progress > 1.0f)
            {
                // The overshoot is turned back into seconds so the next step can scale it by its
                // own rate. Progress 1.3 at rate 50 leaves 0.006 s, which starts a rate-25 step at
                // 0.15.
                remainder = (progress - 1.0f) / progressScale;
                progress = 1.0f;
            }

			transform.localScale = new Vector3(Mathf.Lerp(startX, xScale, progress), Mathf.Lerp(startY, yScale, progress), 1);

            yield return null;
        }

		transform.localScale = new Vector3(xScale, yScale,1);
    }


    // One time, fast bounce for tap communication
    public Coroutine MiniBounce(float offset, float bounceRate)
    {
        StopBounce();
        // The outer coroutine is returned so callers can yield on it until the mini bounce ends.
        bounceRoutine = StartCoroutine(MiniBounceRoutine(offset, bounceRate));
        return bounceRoutine;
    }

    IEnumerator MiniBounceRoutine(float offset, float bounceRate)
    {
        // Resetting remainder stops leftover time from an earlier bounce from skipping part of the
        // first step.
        remainder = 0.0f;
		innerBounce = StartCoroutine(AnimateTo(1 + offset, 1 - offset, bounceRate));
		yield return innerBounce;
		innerBounce = null;

		innerBounce = StartCoroutine(AnimateTo(1, 1, bounceRate));
        yield return innerBounce;
        innerBounce = null;
		transform.localScale = Vector3.one;
        bounceRoutine = null;
    }
}
