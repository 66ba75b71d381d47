/*
 * Plays random grains of one clip for a voice picked by the object's name, each grain with a
 * random start position, pitch and volume. It also sweeps a shared reverb zone found by name. When
 * no grain is sounding, playGrains picks the next one; while a grain sounds, it fades the volume
 * and stops it after playTime samples. playTime only grows from grain to grain, so once it passes
 * the limit the piece ends, and Update stops the source and logs the finish once.
 */
using UnityEngine;

public class granular2019_g : MonoBehaviour
{

    private int startTime = 1;
    /// <summary>
    /// A sample count that serves both as each grain's window length and as the running clock of
    /// the piece. It starts at 1,323,000 and grows by 4,410 to 44,099 per grain.
    /// </summary>
    private int playTime = 1323000;

    private float[] pitches = new float[21];

    private float incHF = 0.01f;
    private float rzHF = 0.1f;

    private float incDT = 0.01f;
    private float rzDT = 0.5f;

    private int incR = 10;
    private int rzR = 200;

    public AudioSource aud;
    public AudioClip sound;
    private bool fadeSound;
    private bool firstTime;

    private bool endOfPiece;

    private int startTimeMin;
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
        aud = gameObject.AddComponent<AudioSource>();

        // The object's name picks the voice. All three branches load the same clip and differ only
        // in label and volume range, and the label later selects the pitch band.
        if (gameObject.name == "Grain_g1")
        {
            fadeSound = true;
            soundName = "1a";
            sound = (AudioClip)Resources.Load("Sounds/g2");
            aud.clip = sound;
            startTimeMin = 1;
            startTime = startTimeMin;
            clipLength = sound.samples;
            volumeMin = 0.5f;
            volumeMax = 0.7f;

        }

        else if (gameObject.name == "Grain_g2")
        {
            fadeSound = true;
            soundName = "2a";
            sound = (AudioClip)Resources.Load("Sounds/g2");
            aud.clip = sound;
            startTimeMin = 1;
            startTime = startTimeMin;
            clipLength = sound.samples;
            volumeMin = 0.3f;
            volumeMax = 0.5f;

        }


        else if (gameObject.name == "Grain_g3")
        {
            fadeSound = true;
            soundName = "3a";
            sound = (AudioClip)Resources.Load("Sounds/g2");
            aud.clip = sound;
            startTimeMin = 1;
            startTime = startTimeMin;
            clipLength = sound.samples;
            volumeMin = 0.1f;
            volumeMax = 0.3f;
        }



        aud.playOnAwake = false;
        aud.maxDistance = 5555f;
        aud.minDistance = 5555f;
        aud.loop = false;
        aud.dopplerLevel = 0f;
        aud.spatialBlend = 1;
        aud.pitch = 1f;

        // Pitch multipliers in ascending order. The voices draw from overlapping bands of this
        // table: entries 0–8, 8–14 and 14–20, because integer Random.Range excludes its upper
        // bound.
        pitches[0] = 0.125f;
        pitches[1] = 0.25f;
        pitches[2] = 0.5f;
        pitches[3] = 0.5625f;
        pitches[4] = 0.625f;
        pitches[5] = 0.666f;
        pitches[6] = 0.75f;
        pitches[7] = 0.9438745f;
        pitches[8] = 1.0f;
        pitches[9] = 1.125f;
        pitches[10] = 1.25f;
        pitches[11] = 1.333f; 
        pitches[12] = 1.5f;
        pitches[13] = 1.887749f;
        pitches[14] = 2.0f;
        pitches[15] = 2.25f;
        pitches[16] = 2.5f;
        pitches[17] = 2.666f; 
        pitches[18] = 3;
        pitches[19] = 3.775498f;
        pitches[20] = 4.0f;

        // Needs an object named Reverb Zone carrying an AudioReverbZone. Each instance of this
        // component steps that same zone in Update, so with several voices the sweep advances once
        // per voice per frame.
        rz = GameObject.Find("Reverb Zone");
        reverbZone = rz.GetComponent<AudioReverbZone>();
        reverbZone.enabled = true;
        reverbZone.reverbPreset = AudioReverbPreset.User;
        reverbZone.minDistance = 10000f;
        reverbZone.maxDistance = 20000f;
    }


    void Update()
    {
        if (endOfPiece == false)
        {
            reverbAnimator();
            playGrains();
        }

        else if (endOfPiece == true)
        {
            aud.Stop();

            if (haveSaidEnd == false)
            {
                Debug.Log(soundName + " HAS FINISHED, AT  " + Time.time + " SECONDS SINCE STARTUP");
                haveSaidEnd = true;
            }
        }
    }

    void playGrains()
    {
        if (aud.isPlaying == false)
        {
            startTime = Random.Range(1, clipLength);

            // Undoes the halving applied below to a low-pitched grain, so the running total
            // continues from its full value.
            if (aud.pitch < 0.5f)       //the last grain's halving was for that grain alone
            {
                playTime *= 2;
            }

            playTime = playTime + Random.Range((1 * 4410), (10 * 4410));  //set a time to play a grain for
            // The piece limit is 60 × 44100 × 3 = 7,938,000 samples. From the start value of
            // 1,323,000, with an average step of about 24,250, roughly 270 grains play before
            // endOfPiece is set.
            if (playTime < (60 * 44100) * 3)
            {
                aud.timeSamples = startTime;

                if (soundName == "1a")
                {
                    aud.pitch = pitches[Random.Range(0, 9)];
                }

                else if (soundName == "2a")
                {
                    aud.pitch = pitches[Random.Range(8, 15)];
                }

                else
                {
                    aud.pitch = pitches[Random.Range(14, 21)];
                }

                // Only the 0.125 and 0.25 entries fall below 0.5, and only voice 1a can reach
                // them; playTime is halved for that grain alone.
                if (aud.pitch < 0.5f)
                {
                    playTime /= 2;
                }

                thisVolume = Random.Range(volumeMin, volumeMax);

                if (fadeSound == true)          //if a grain can fade in and out
                {
                    aud.volume = 0;
                }

                else                            //if not, it has to have a volume
                {
                    aud.volume = thisVolume;
                }

                aud.Play();
                Debug.Log(soundName + " playing " + aud.clip + " at " + startTime + " for " + playTime + " at pitch " + aud.pitch);

            }

            else
            {
                endOfPiece = true;
            }
        }

        if (aud.isPlaying == true)
        {
            // Sends a position beyond the clip's last sample back to sample 1.
            if (aud.timeSamples > clipLength)
            {
                aud.timeSamples = 1;
            }


            if (fadeSound == true)
            {
                // While the play position is in the first half of the grain window, the volume
                // rises 0.01 per frame up to volumeMax; in the second half it falls 0.01 per
                // frame. For example, a start of 1000 and a playTime of 1,400,000 put the turning
                // point at sample 701,000.
                if (aud.timeSamples <= startTime + (playTime * 0.5f))
                {
                    if (aud.volume < volumeMax)
                    {
                        aud.volume += 0.01f;
                    }
                }

                if (aud.timeSamples > startTime + (playTime * 0.5f))
                {
                    aud.volume -= 0.01f;
                }
            }

            // A grain also ends when the non-looping clip reaches its end, which makes isPlaying
            // false and lets the next frame pick a new grain.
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
        // 0.1–20, reverb level -1000 to 1000. Decay time, stepping 0.01 from 0.5, takes about 1950
        // frames to reach 20.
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
