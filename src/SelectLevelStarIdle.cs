using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Makes a map star gently pulse and sway with random timing so stars do not move in sync.
/// </summary>
public class SelectLevelStarIdle : MonoBehaviour
{
    private void OnEnable()
    {
        // Resets transform on enable so a half-finished sway from before deactivation does not
        // become the new rest pose.
        this.gameObject.transform.localRotation = Quaternion.Euler(Vector3.zero);
        this.gameObject.transform.localScale = Vector3.one;
        this.StartCoroutine("idle");
    }

    private IEnumerator idle()
    {
        Vector3 startScale = this.gameObject.transform.localScale;
        Vector3 startRotation = this.gameObject.transform.localRotation.eulerAngles;
        float currentTime = 0;
        float maxTime = Random.Range(1f, 2.25f);
        float scaleMultiplier = Random.Range(0.9f, 1.01f);
        // Int overload: a whole-degree angle from -23 to 22.
        float angle = Random.Range(-23, 23);
        while (currentTime < maxTime)
        {
            this.gameObject.transform.localScale = Vector3.Lerp(startScale, startScale * scaleMultiplier, currentTime / maxTime);
            this.gameObject.transform.localRotation = Quaternion.Lerp(Quaternion.Euler(startRotation), Quaternion.Euler(startRotation.x, startRotation.y, startRotation.z + angle), currentTime / maxTime);
            currentTime += Time.deltaTime;
            yield return null;
        }
        currentTime = 0;
        while (currentTime < maxTime)
        {
            this.gameObject.transform.localScale = Vector3.Lerp(startScale * scaleMultiplier, startScale, currentTime / maxTime);
            this.gameObject.transform.localRotation = Quaternion.Lerp(Quaternion.Euler(startRotation.x, startRotation.y, startRotation.z + angle), Quaternion.Euler(startRotation), currentTime / maxTime);
            currentTime += Time.deltaTime;
            yield return null;
        }
        // The loop stops short of t = 1, so the rest pose is set exactly before the next cycle
        // reads it.
        this.gameObject.transform.localScale = startScale;
        this.gameObject.transform.localRotation = Quaternion.Euler(startRotation);

        // Starts a fresh run with newly rolled timing, scale and angle, and ends this one, so the
        // runs do not nest.
        this.StartCoroutine("idle");
    }
}
