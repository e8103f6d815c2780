/*
 * Animates one coin particle and then credits it. The particle slides in a straight line to a show
 * point, pauses one second, then flies to a coin point while a randomly chosen curve bends its
 * path sideways and scaleCurve sizes it. When the flight ends it adds one coin through
 * Grid.coinManager and destroys its own GameObject, so a second AnimateTo on the same object would
 * run a second routine alongside the first.
 */
using UnityEngine;
using System.Collections;

public class CoinCraneParticle : MonoBehaviour
{
    public AnimationCurve[] curves;
    public AnimationCurve scaleCurve;
    public float perpScale = 20;

    public void AnimateTo(Vector3 show, float showSpeed, Vector3 coin, float coinSpeed)
    {
        StartCoroutine(AnimateRoutine(show, showSpeed, coin, coinSpeed));
    }

    IEnumerator AnimateRoutine(Vector3 show, float showSpeed, Vector3 coinWorld, float coinSpeed)
    {
        AnimationCurve randomCurve = curves[Random.Range(0, curves.Length)];
        // The integer Random.Range excludes its upper bound, so this picks one of the two sides
        // with equal chance.
        float perpendicularScale = (Random.Range(0, 2) == 0) ? perpScale : -perpScale;
        while(Vector3.Distance(transform.position, show) > 0.01f)
        {
            transform.position = Vector3.MoveTowards(transform.position, show, Time.deltaTime * showSpeed);
            yield return null;
        }
        yield return new WaitForSeconds(1f);

        Vector3 coin = coinWorld;
        Vector3 startPosition = transform.position;
        Vector3 direction = (coin - startPosition).normalized;
        Vector3 perpendicular = new Vector3(-direction.y, direction.z, direction.x);
        perpendicular *= perpendicularScale;
        // progress gains Time.deltaTime each frame, so the flight lasts about one second; at 60
        // fps that is about 60 frames.
        for (float progress = 0; progress < 1;)
        {            
            float lerped = randomCurve.Evaluate(progress);
            float localscale = scaleCurve.Evaluate(progress);

            transform.position = Vector3.Lerp(show, coin, progress);
            // The offset is added after the lerp, so the coin sits on the straight show-to-coin
            // line wherever randomCurve evaluates to zero.
            transform.position += (perpendicular * lerped);
            transform.localScale = new Vector3(localscale, localscale, localscale);
            progress += Time.deltaTime;
            yield return null;
        }
        Grid.coinManager.AddCoin(1, true);        
        Destroy(this.gameObject);
    }
}
