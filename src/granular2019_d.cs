/*
 * Plays random short grains from one clip at pitches drawn from a 30-step table, while animating
 * the shared reverb zone, for 180 seconds after startup. Start sets the fade and volume range from
 * the GameObject's name. Update checks the time limit before calling reverbAnimator and
 * playGrains, so a grain still sounding at the limit is stopped at once. Each grain moves the read
 * position forward at random and wraps to the clip's start, so the piece ends only on time, never
 * on the clip's length.
 */
using UnityEngine;

public class granular2019_d : MonoBehaviour


{

	public AudioSource aud;
	public AudioClip sound;
	bool fadeSound;
	bool endOfPiece;
	int startTimeMin;
	int clipLength;
	public AudioReverbZone reverbZone;
	public GameObject rz;
	string soundName;
	float volumeMin;
	float volumeMax;
	float thisVolume;
	int pitchCounter;
	int beatCounter;
	int startTime = 1;
	int playTime = 22050;
	float[] pitches = new float[30];
	float incHF = .01f;
	float rzHF = .1f;
	float incDT = .01f;
	float rzDT = .5f;
	int incR = 10;
	int rzR = 200;
	bool haveSaidEnd;

	// Use this for initialization
	void Start()
	{
		aud = gameObject.AddComponent<AudioSource>();

		if (name == "Grain_d1")
		{
			fadeSound = true;
			soundName = "1a";
			sound = (AudioClip)Resources.Load("Sounds/sounds-for-granular2019_d");
			aud.clip = sound;
			startTimeMin = 1;
			startTime = startTimeMin;
			clipLength = sound.samples;
			volumeMin = .25f;
			volumeMax = .75f;
		}
		else if (name == "Grain_d2")
		{
			fadeSound = true;
			soundName = "2a";
			sound = (AudioClip)Resources.Load("Sounds/sounds-for-granular2019_d");
			aud.clip = sound;
			startTimeMin = 1;
			startTime = startTimeMin;
			clipLength = sound.samples;
			volumeMin = .25f;
			volumeMax = .75f;
		}
		else if (name == "Grain_d3")
		{
			fadeSound = true;
			soundName = "3a";
			sound = (AudioClip)Resources.Load("Sounds/sounds-for-granular2019_d");
			aud.clip = sound;
			startTimeMin = 1;
			startTime = startTimeMin;
			clipLength = sound.samples;
			volumeMin = .25f;
			volumeMax = .75f;
		}
		else if (name == "Grain_d4")
		{
			fadeSound = true;
			soundName = "4a";
			sound = (AudioClip)Resources.Load("Sounds/sounds-for-granular2019_d");
			aud.clip = sound;
			startTimeMin = 1;
			startTime = startTimeMin;
			clipLength = sound.samples;
			volumeMin = .25f;
			volumeMax = .75f;
		}

		aud.playOnAwake = false;
		aud.maxDistance = 5555;
		aud.minDistance = 5555;
		aud.loop = false;
		aud.dopplerLevel = 0;
		aud.spatialBlend = 1;
		aud.pitch = 1;

		pitches[0] = .125f;
		pitches[1] = .25f;
		pitches[2] = .5f;
		pitches[3] = .5625f;
		pitches[4] = .6f;
		pitches[5] = .625f;
		pitches[6] = .666f;
		pitches[7] = .7f;
		pitches[8] = .75f;
		pitches[9] = .8f;
		pitches[10] = .8335f;
		pitches[11] = 1f;
		pitches[12] = 1.125f;
		pitches[13] = 1.2f;
		pitches[14] = 1.25f;
		pitches[15] = 1.333f;
		pitches[16] = 1.4f;
		pitches[17] = 1.5f;
		pitches[18] = 1.6f;
		pitches[19] = 1.667f;
		pitches[20] = 2f;
		pitches[21] = 2.25f;
		pitches[22] = 2.4f;
		pitches[23] = 2.5f;
		pitches[24] = 2.666f;
		pitches[25] = 2.8f;
		pitches[26] = 3f;
		pitches[27] = 3.2f;
		pitches[28] = 3.332f;
		pitches[29] = 4f;

		rz = GameObject.Find("Reverb Zone");
		reverbZone = rz.GetComponent<AudioReverbZone>();
		reverbZone.enabled = true;

		reverbZone.reverbPreset = AudioReverbPreset.User;

		reverbZone.minDistance = 10000;
		reverbZone.maxDistance = 20000;

	}

	// Update is called once per frame
	void Update()

	{

		// Time.time counts from startup, so this limit also counts any time that passed before
		// this object started.
		if (Time.time > 180)
		{
			endOfPiece = true;
		}

		if (!endOfPiece)
		{
			reverbAnimator();
			playGrains();
		}
		else
		{
			aud.Stop();
			if (!haveSaidEnd)
			{
				Debug.Log(soundName + " has finished, at  "
						  + Time.time.ToString() + " seconds since startup");
				haveSaidEnd = true;
			}
		}
	}


	void playGrains()
	{
		if (!aud.isPlaying)
		{
			pitchCounter++;
			beatCounter++;
			aud.clip = sound;
			// The position moves 44–88199 samples per grain, so even the first grain starts past
			// sample 1.
			startTime += Random.Range(44, 88200);

			// A position past the clip's end wraps to sample 1 before it is used, so reading loops
			// through the clip.
			if (startTime > clipLength)
			{
				startTime = 1;
			}

			// Windows of 44–22049 samples keep grains short. With fading, a window of 10000 rises
			// until sample startTime+5000 and then falls.
			playTime = Random.Range(44, 22050);

			aud.timeSamples = startTime;

			// All 30 slots are in play for every grain, including the first.
			aud.pitch = pitches[Random.Range(0, 30)];

			thisVolume = Random.Range(volumeMin, volumeMax);

			if (fadeSound)
			{
				aud.volume = 0;
			}
			else
			{
				aud.volume = thisVolume;
			}

			aud.Play();
		}
		if (aud.isPlaying)
		{
			if (fadeSound)
			{
				if (aud.timeSamples <= ((startTime) + (playTime * .5f)) && aud.volume < volumeMax)
				{
					aud.volume += .01f;
				}
				if (aud.timeSamples > ((startTime) + (playTime * .5f)))
				{
					aud.volume -= .01f;
				}
			}


			if (aud.timeSamples > (startTime + playTime))
			{
				aud.Stop();
				aud.volume = 0;
			}

		}
	}

	/// <summary>
	/// Each instance applies its own counters to the zone it found by name. Where several instances
	/// find the same zone, whichever updates last in a frame sets its values.
	/// </summary>
	void reverbAnimator()
	{
		rzHF += incHF;
		if (rzHF <= .1f)
		{
			incHF *= -1;
		}
		if (rzHF >= 2f)
		{
			incHF *= -1;
		}
		reverbZone.decayHFRatio = rzHF;

		rzDT += incDT;
		if (rzDT <= .1f)
		{
			incDT *= -1;
		}
		if (rzDT >= 20)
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
