using UnityEngine;
using System.Collections;

/// <summary>
/// Instant Prize Power Up
/// - Required inspector's links to AudioSource, Particle Effects, TouchLayer, TextLayer, drop point, scale curves, abducter and particles
/// - Call Use() method if you want to lift the item away and drop it directly at the drop point.
/// - Call EnablePowerup() if you want to show or hide the touch layer and the explanation text layer.
/// </summary>
public class CraneInstaprizePowerup : MonoBehaviour
{
    public AudioSource audioSource;                             // Audio player
    public GameObject particleEffectShrink;                     // Particle effect for shrinking the item
    public GameObject particleEffectSpawn;                      // Particle effect for spawning the item at the drop point
    public CraneManager manager;                                // Crane manager
    public GameObject touchLayer;                               // Layer for touch input detection
    public GameObject textLayer;                                // Text layer to explain what's the function
    public Transform instraDropPoint;
    public AnimationCurve scaleHideAnimation;
    public AnimationCurve scaleShowAnimation;
    public GameObject abducter;
    public ParticleSystem particles;

    // Use this for initialization
    void Start ()
    {
        // Replaces any inspector-assigned source with the AudioSource on this object.
        audioSource = GetComponent<AudioSource>();
    }

    // Call to use instaprize, move the item to the drop point
    public void Use(CraneItem craneItem)
    {
        EnablePowerup(false);

        StartCoroutine(AnimatedThrow(craneItem, instraDropPoint.position, 30f));
    }


    // Enable or disable the instantprize layer for explanation
    /// <summary>
    /// A tap on the touch layer throws the item under it, unless it is already being thrown.
    /// </summary>
    public void SelectItem()
    {
        RaycastHit hit;
        if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 100f, LayerMask.GetMask("Prize", "Coin")))
        {
            CraneItem item = hit.collider.GetComponent<CraneItem>();
            if (item != null && item.CanSelect())
            {
                Use(item);
            }
        }
    }

    public void EnablePowerup(bool shouldEnable)
    {
        touchLayer.gameObject.SetActive(shouldEnable);
        textLayer.gameObject.SetActive(shouldEnable);
    }

    IEnumerator AnimatedThrow(CraneItem craneItem, Vector3 targetPosition, float throwAngle)
    {
        // Sound
        Grid.soundManager.PlaySingle(audioSource, "uc_laser");
        particles.Play();
        // Move ray gun to the item position
        var pos = craneItem.transform.position;
        abducter.transform.position = pos;

        // The item stays reserved for the whole sequence and is released only as the last step.
        craneItem.SetReserve(true);
        // Start position
        GameObject throwable = craneItem.gameObject;
        Vector3 startPosition = throwable.transform.position;
        Vector3 endFloatPosition = startPosition + Vector3.up * 5;
        Rigidbody body = throwable.GetComponent<Rigidbody>();
        // Kinematic keeps physics from moving the item during the scripted lift and teleport; it
        // is switched back only after the show animation ends.
        body.isKinematic = true;
        // Taken before the animation and applied when the item reappears, so it lands in its spawn
        // orientation.
        var rotated = GetRotatedOrientation(craneItem);

        float progress = 0f;
        // Progress grows by deltaTime, so this lift runs for about one second.
        while (progress <= 1f)
        {
            Vector3 movePos = Vector3.Lerp(startPosition, endFloatPosition, progress);
            throwable.transform.position = movePos;
            progress += Time.deltaTime;

            yield return null;
        }

        Grid.soundManager.PlaySingle(audioSource, "uc_laser");

        Color endColor = Color.white; endColor.a = 1f;
        Color startColor = Color.black; startColor.a = 0f;
        // Color runs alongside the scale, and only the scale is awaited. With speed 2, both finish
        // after about 0.5 s, around 30 frames at 60 fps.
        StartCoroutine(AnimateColor(craneItem, startColor, endColor, 2f));
        yield return StartCoroutine(AnimateScale(craneItem, scaleHideAnimation, 2f));
        StartCoroutine(DelayedSpawnParticle(particleEffectShrink, throwable.transform.position, 0f));
        Grid.soundManager.PlaySingle(audioSource, "arcane_impact");


        // Shrunk before hiding; startScale is restored at the end, after the show curve.
        throwable.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
        throwable.gameObject.SetActive(false);
        abducter.transform.position = targetPosition;
        // The item stays hidden for 0.9 s before it appears at the drop point.
        yield return new WaitForSeconds(0.9f);
        throwable.gameObject.SetActive(true);
        craneItem.transform.rotation = rotated;
        throwable.transform.position = targetPosition;

        StartCoroutine(DelayedSpawnParticle(particleEffectSpawn, targetPosition, 0f));
        Grid.soundManager.PlaySingle(audioSource, "arcane_impact");

    
        // Colors are swapped so the emission fades back from white to transparent black.
        StartCoroutine(AnimateColor(craneItem, endColor, startColor, 2f));
        yield return StartCoroutine(AnimateScale(craneItem, scaleShowAnimation, 2f));
        particles.Stop();
        // Manager is optional; when it is null, the use is not reported.
        if (manager != null)
        {
            manager.DidUseInstaprize();
        }

        audioSource.Stop();
        throwable.transform.localScale = craneItem.startScale;
        body.isKinematic = false;
        craneItem.SetReserve(false);
    }

    IEnumerator DelayedSpawnParticle(GameObject obj, Vector3 position, float delay)
    {
        yield return new WaitForSeconds(delay);
        var newObj = GameObject.Instantiate(obj);
        newObj.transform.position = position;
    }

    Quaternion GetRotatedOrientation(CraneItem item)
    {
   
        return Quaternion.Euler(item.spawnRotation);
    }

    IEnumerator AnimateColor(CraneItem item, Color startColor, Color endColor, float scale)
    {
        float progress = 0f;
        while(progress <=1f)
        {
            item.SetEmissionColor(Color.Lerp(startColor, endColor, progress));
            progress += Time.deltaTime * scale;

            yield return null;
        }
    }

    IEnumerator AnimateScale(CraneItem item, AnimationCurve curve, float scaleSpeed)
    {
        float progress = 0f;
        
        while (progress <=1f)
        {
            float scale = curve.Evaluate(progress);
            item.transform.localScale = scale * item.startScale;
            progress += Time.deltaTime * scaleSpeed;
            yield return null;
        }
    }
}
