/*
 * Shows the spawn-protection effect: StartProtection sets isProtected, plays the particle and
 * shows the label at full alpha, and StopProtection clears the flag, stops the particle and fades
 * the label out over half a second before hiding it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class Protection_Manager : MonoBehaviour {

    [HideInInspector]
    public bool isProtected = false;
    [Header("Values")]
    public ParticleSystem neverDieParticle;
    public TextMeshPro neverDieText;

    public void StartProtection()
    {
        isProtected = true;
        neverDieParticle.Play();

        // Stops a fade-out still running from the last stop, then resets full alpha, since the
        // previous fade-out left the label transparent.
        StopCoroutine("NeverDieTextAnimation_CR");
        neverDieText.color = Color.white;
        neverDieText.gameObject.SetActive(true);
    }

    public void StopProtection()
    {
        isProtected = false;
        StopNeverDieParticle();
        StopNeverDieTextAnimation();
    }

    public void DestroyProtectionText()
    {
        Destroy(neverDieText.gameObject);
    }

    private void StopNeverDieParticle()
    {
        neverDieParticle.Stop();
    }

    private void StopNeverDieTextAnimation()
    {
        // StartCoroutine cannot run on an inactive object, so when this object is inactive the
        // label is left as it is.
        if (!gameObject.activeInHierarchy)
            return;

        // Stopped first, so two quick stops do not run two fades at once.
        StopCoroutine("NeverDieTextAnimation_CR");
        StartCoroutine("NeverDieTextAnimation_CR");
    }

    IEnumerator NeverDieTextAnimation_CR()
    {
        Color start = neverDieText.color;
        Color target = new Color(1f, 1f, 1f, 0f);

        float time = 0.0f;
        float animationTime = 0.5f;

        // time climbs from 0 to 1 over animationTime, e.g. 0.5 at 0.25 s, easing from the current
        // colour to clear white.
        while (time < 1.0f)
        {
            time += Time.deltaTime / animationTime;
            neverDieText.color = Color.Lerp(start, target, time);
            yield return null;
        }

        neverDieText.gameObject.SetActive(false);
    }
}
