/*
 * Plays grains from one of four clips chosen by the object's name. Each grain steps forward
 * through the clip by a random offset, the pitch changes now and then, and the volume fades in and
 * out, while a shared reverb zone is swept. A switcher on a parent holds the end flag that each
 * voice reads. The 3a voice sets that flag when its position runs past its clip's end. After that,
 * each voice stops its source every frame and logs its finish once.
 */
using UnityEngine;

public class granular_synthesis4a : MonoBehaviour
{

    private int startTime = 1;
    private float[] pitches = new float[19];

    private float incHF = 0.01f;
    private float rzHF = 0.1f;

    private float incDT = 0.01f;
    private float rzDT = 0.5f;

    private int incR = 10;
    private int rzR = 200;

    public AudioSource aud;
    public AudioClip sound;
    private bool fadeSound;
    public bool endOfPiece;

    public switcher mySwitcher;

    private int startTimeMin;
    private int playTime;
    private int playTimeMin;
    private int playTimeMax;
    private int clipLength;

    public AudioReverbZone reverbZone;
    public GameObject rz;

    private string soundName;
    private float volumeMin;
    private float volumeMax;
    private float thisVolume;

    private int pitchCounter;
    private int beatCounter;
    private bool haveSaidEnd;


    void Start()
    {
        // Needs a switcher on this object or a parent; Update reads its end flag every frame.
        mySwitcher = gameObject.GetComponentInParent<switcher>();

        aud = gameObject.AddComponent<AudioSource>();

        // The name selects the voice's clip, its grain length range in samples and its volume
        // range. Only Grain4 plays without fades, and it starts at sample 44.
        if (gameObject.name == "Grain1")
        {
            fadeSound = true;
            soundName = "1a";
            sound = (AudioClip)Resources.Load("Sounds/convolution_pads1-loud");
            aud.clip = sound;
            startTimeMin = 1;
            startTime = startTimeMin;
            clipLength = sound.samples;
            playTimeMin = 5 * 44100;
            playTimeMax = 20 * 44100;
            volumeMin = 0.65f;
            volumeMax = 0.95f;
        }

        else if (gameObject.name == "Grain2")
        {
            fadeSound = true;
            soundName = "2a";
            sound = (AudioClip)Resources.Load("Sounds/garden-bass");
            aud.clip = sound;
            startTimeMin = 1;
            startTime = startTimeMin;
            clipLength = sound.samples;
            playTimeMin = 5 * 4410;
            playTimeMax = 5 * 44100;
            volumeMin = 0.5f;
            volumeMax = 0.75f;
        }


        else if (gameObject.name == "Grain3")
        {
            fadeSound = true;
            soundName = "3a";
            sound = (AudioClip)Resources.Load("Sounds/garden-strings");
            aud.clip = sound;
            startTimeMin = 1;
            startTime = startTimeMin;
            clipLength = sound.samples;
            playTimeMin = 2 * 44100;
            playTimeMax = 4 * 44100;
            volumeMin = 0.5f;
            volumeMax = 0.75f;
        }

        else if (gameObject.name == "Grain4")
        {
            fadeSound = false;
            soundName = "4a";
            sound = (AudioClip)Resources.Load("Sounds/lots_of_stella");
            aud.clip = sound;
            startTimeMin = 1*44;
            startTime = startTimeMin;
            clipLength = sound.samples;
            playTimeMin = 441;
            playTimeMax = 44100;
            volumeMin = 0.5f;
            volumeMax = 0.75f;
        }
        aud.playOnAwake = false;
        aud.maxDistance = 5555f;
        aud.minDistance = 5555f;
        aud.loop = false;
        aud.volume = 0.95f;
        aud.dopplerLevel = 0f;
        aud.spatialBlend = 1;

        // Pitch multipliers. Voices other than 3a draw from all 19 entries; voice 3a draws only
        // from entries 2 to 5.
        pitches[0] = 0.5f;
        pitches[1] = 0.5625f;
        pitches[2] = 0.666f;
        pitches[3] = 1.0f;
        pitches[4] = 1.125f;
        pitches[5] = 1.333f;
        pitches[6] = 2;
        pitches[7] = 0.6f;
        pitches[8] = 0.625f;
        pitches[9] = 0.7f;
        pitches[10] = 0.75f;
        pitches[11] = 0.8f;
        pitches[12] = 0.8335f;
        pitches[13] = 1.2f;
        pitches[14] = 1.25f;
        pitches[15] = 1.4f;
        pitches[16] = 1.5f;
        pitches[17] = 1.6f;
        pitches[18] = 1.667f;

        // Each instance of this component steps this same zone every frame, so the sweep advances
        // once per active voice per frame.
        rz = GameObject.Find("Reverb Zone");
        reverbZone = rz.GetComponent<AudioReverbZone>();
        reverbZone.enabled = true;
        reverbZone.reverbPreset = AudioReverbPreset.User;
        reverbZone.minDistance = 10000f;
        reverbZone.maxDistance = 20000f;

    }


    void Update()
    {
        if (mySwitcher.end == false)
        {
            reverbAnimator();

            playGrains();
        }

        else if (mySwitcher.end == true)
        {
            aud.Stop();

            if (haveSaidEnd == false)
            {
                Debug.Log(soundName + " has finished at: " + Time.time);
                haveSaidEnd = true;
            }
        }
    }

    void playGrains()
    {
        if (aud.isPlaying == false)
        {
            pitchCounter++;
            beatCounter++;

            aud.clip = sound;

            // The position walks forward by up to half the previous grain's length. For example, a
            // previous playTime of 88,200 gives a step of 1 to 44,099 samples.
            startTime = startTime + Random.Range(1, playTime / 2);      //this increased variability, but also makes grains less well aligned to transitions

            // Once the walk passes the clip's end, voice 3a ends the whole piece through the
            // switcher. The other voices restart from sample 1 and keep cycling through their
            // clip.
            if (startTime > clipLength)
            {
                if (soundName == "3a")
                {
                    mySwitcher.end = true;
                }

                else
                {
                    startTime = 1;
                }
            }

            // Drawn after the step above, so the new length shapes the next grain's step rather
            // than this one's.
            playTime = Random.Range(playTimeMin, playTimeMax);

            aud.timeSamples = startTime;

            // The threshold is redrawn from 3 to 5 for each grain, so the pitch changes after 4 to
            // 6 grains. Between changes the previous pitch carries over, starting at the
            // AudioSource default of 1.
            if (pitchCounter > Random.Range(3, 6))
            {
                pitchCounter = 0;

                if (soundName != "3a")
                {
                    aud.pitch = pitches[Random.Range(0, 19)];
                }

                else
                {
                    aud.pitch = pitches[Random.Range(2, 6)];
                }

            }

            thisVolume = Random.Range(volumeMin,volumeMax);

            if (fadeSound == true)          //if a grain can fade in and out
            {
                aud.volume = 0;
            }

            else                            //if not, it has to have a volume
            {
                aud.volume = thisVolume;
            }

            aud.Play();

         }

        if (aud.isPlaying == true)
        {
            if (fadeSound == true)
            {
                // Fades toward this grain's own random volume rather than volumeMax. The volume
                // rises 0.01 per frame through the first half of the window and falls 0.01 per
                // frame after it, while Grain4 skips this and holds its volume.
                if (aud.timeSamples <= startTime + (playTime * 0.5f) )
                {
                    if (aud.volume < thisVolume)
                    {
                        aud.volume += 0.01f;
                    }
                }

                if (aud.timeSamples > startTime + (playTime * 0.5f))
                {
                    aud.volume -= 0.01f;
                }
            }

            // Stopping the source and zeroing its volume here lets playGrains start a new grain on
            // the next frame.
            if (aud.timeSamples > startTime + playTime)
            {
                aud.Stop();
                aud.volume = 0;
            }
        }
    }


    void reverbAnimator()
    {
        // Each value steps every frame and reverses past its bounds: HF ratio 0.1–2.0, decay time
        // 0.1–20, reverb level -1000 to 1000. The reverb level climbs from 200 to 1000 in 80
        // frames, then takes 200 frames to reach -1000.
        rzHF += incHF;

        if (rzHF <= 0.1f)
        {
            incHF *= -1;
        }

        if (rzHF >= 2.0f)
        {
            incHF *= -1;
        }

        reverbZone.decayHFRatio = rzHF;


        rzDT += incDT;

        if (rzDT <= 0.1f)
        {
            incDT *= -1;
        }

        if (rzDT >= 20.0f)
        {
            incDT *= -1;
        }

        reverbZone.decayTime = rzDT;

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

    }
}
