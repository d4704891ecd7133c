/*
 * Switches the emission of every child particle system on and off on five-second steps. Start
 * caches each child's ParticleSystem and emission module, so every child needs one. particleOnOff
 * then flips fade and calls particleEmission every five seconds. Switching on plays idle systems
 * at 20 per second, and stopDelay stops them five seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ParticalManager : MonoBehaviour
{
    [SerializeField]
    private bool fade = true;
    ParticleSystem[] pSystem;
    bool fadeInOut;
    float particalFadeValue;
    ParticleSystem.EmissionModule[] emission;

    private void Start()
    {
        pSystem = new ParticleSystem[transform.childCount];
        emission = new ParticleSystem.EmissionModule[transform.childCount];

        for (int i = 0; i < transform.childCount; i++)
        {
            pSystem[i] = transform.GetChild(i).GetComponent<ParticleSystem>();
            emission[i] = pSystem[i].emission;
        }

        StartCoroutine(particleOnOff());
    }

    public void particleEmission(bool emit)
    {
        for (int i = 0; i < pSystem.Length; i++)
        {
            // Systems that are already playing fall into the else branch and have their rate set
            // to zero even when emit is true.
            if (emit && !pSystem[i].isPlaying)
            {
                pSystem[i].Play();

                // EmissionModule refers to its live system, so setting the cached copy changes the
                // running rate.
                emission[i].rateOverTime = 20f;
                StartCoroutine(stopDelay());

            }
            else
            {
                fade = false;
                emission[i].rateOverTime = 0;
            }
        }

    }

    IEnumerator particleOnOff()
    {
        fade = !fade;
        particleEmission(fade);
        yield return new WaitForSeconds(5f);
        // The coroutine restarts itself after each wait, so the cycle continues until the object
        // is disabled or destroyed.
        StartCoroutine(particleOnOff());
    }
    IEnumerator stopDelay()
    {
        fade = false;
        yield return new WaitForSeconds(5f);

        for (int i = 0; i < pSystem.Length; i++)
        {
            emission[i].rateOverTime = 0;
            pSystem[i].Stop();
        }


    }

    IEnumerator playDelay()
    {
        yield return new WaitForSeconds(5f);
        for (int i = 0; i < pSystem.Length; i++)
        {
            pSystem[i].Play();
            emission[i].rateOverTime = 20f;




        }
    }
}
