/*
 * Sweeps this object's reverb zone parameters back and forth every frame. Each parameter has a
 * current value and a step. The step is added, its sign flips once the value passes a low or high
 * bound, and the value is written to the zone. The result is a triangle-shaped sweep whose speed
 * depends on frame rate.
 */
using UnityEngine;
using UnityEngine.Audio;

public class ReverbAnimator : MonoBehaviour
{

    private float incHF = 0.01f;
    private float rzHF = 0.1f;

    private float incDT = 0.01f;
    private float rzDT = 0.5f;

    private int incR = 10;
    private int rzR = 200;

    private int incReflections = 9;
    /// <summary>
    /// Starts at zero, so it climbs in steps of 9 and flips at 1008 after 112 frames. It then
    /// descends until it passes -10000 at -10008.
    /// </summary>
    private int rzReflections;

    private float rzReflectionDelay;
    private float incReflectionDelay = 0.0001f;

    public AudioReverbZone reverbZone;

    // Use this for initialization
    void Start()
    {
        reverbZone = gameObject.GetComponent<AudioReverbZone>();
        reverbZone.enabled = true;
        reverbZone.reverbPreset = AudioReverbPreset.User;


        reverbZone.minDistance = 10000.0f;
        reverbZone.maxDistance = 20000.0f;

    }

    // Update is called once per frame
    void Update()
    {
        rzHF += incHF;

        // Bounds are checked after the step, so a value can overshoot a bound by up to one step,
        // and that overshot value is still applied.
        if (rzHF <= 0.1f)
        {
            incHF *= -1;
        }

        if (rzHF >= 2.0f)
        {
            incHF *= -1;
        }

        reverbZone.decayHFRatio = rzHF;

        //------------------------------------------------

        rzDT += incDT;

        if (rzDT <= 0.1f)
        {
            incDT *= -1;
        }

        if (rzDT >= 10.0f)
        {
            incDT *= -1;
        }

        reverbZone.decayTime = rzDT;

        //-----------------------


        rzR += incR;

        if (rzR <= -1000)
        {
            incR *= -1;
        }

        if (rzR >= 1000)
        {
            incR *= -1;
        }

        reverbZone.reverb = rzR;


        //-----------------------


        rzReflections += incReflections;

        if (rzReflections <= -10000)
        {
            incReflections *= -1;
        }

        if (rzReflections >= 1000)
        {
            incReflections *= -1;
        }

        reverbZone.reflections = rzReflections;

        //-----------------------

        rzReflectionDelay += incReflectionDelay;

        if (rzReflectionDelay <= (0.0f))
        {
            incReflectionDelay *= -1;
        }

        if (rzReflectionDelay >= (0.3f))
        {
            incReflectionDelay *= -1;
        }

        reverbZone.reflectionsDelay = rzReflectionDelay;


    }
}
