/*
 * Plays one clip, chosen by the GameObject's name, as a run of grains that creep forward through
 * it by at most 440 samples each. Grain pitches come from a two-slot window that slides up and
 * down a 17-entry pitch table. Update runs reverbAnimator and playGrains each frame until
 * endOfPiece is set. playGrains starts a grain whenever the source is idle and stops it once it
 * passes its window. It counts grains in beatCounter and ends the piece when the count reaches 44.
 * Every named case sets fadeSound to false, so each grain starts at its random volume.
 */
using UnityEngine;

public class granular2019_f : MonoBehaviour
{

	public AudioSource aud;
	public AudioClip sound;
	bool fadeSound;
	bool firstTime;
	bool endOfPiece;
	int startTimeMin;
	int clipLength;
	public AudioReverbZone reverbZone;
	public GameObject rz;
	string soundName;
	float volumeMin;
	float volumeMax;
	float thisVolume;
	int startTime = 1;
	int playTime = 22050;
	float[] pitches = new float[30];
	int pitchInc = 1;
	int pitchMin;
	int pitchMax = 2;
	float incHF = .01f;
	float rzHF = .1f;
	float incDT = .01f;
	float rzDT = .5f;
	int incR = 10;
	int rzR = 200;
	bool haveSaidEnd;
	int beatCounter;

	// Use this for initialization
	void Start()
	{
		firstTime = true;

		aud = gameObject.AddComponent<AudioSource>();

		if (name == "Grain_f1")
		{
			fadeSound = false;
			soundName = "1a";
			sound = (AudioClip)Resources.Load("Sounds/f1");
			aud.clip = sound;
			startTimeMin = 1;
			startTime = startTimeMin;
			clipLength = sound.samples;
			volumeMin = .25f;
			volumeMax = .5f;
		}
		else if (name == "Grain_f2")
		{
			fadeSound = false;
			soundName = "2a";
			sound = (AudioClip)Resources.Load("Sounds/f2");
			aud.clip = sound;
			startTimeMin = 1;
			startTime = startTimeMin;
			clipLength = sound.samples;
			volumeMin = .25f;
			volumeMax = .5f;
		}
		else if (name == "Grain_f3")
		{
			fadeSound = false;
			soundName = "3a";
			sound = (AudioClip)Resources.Load("Sounds/f3");
			aud.clip = sound;
			startTimeMin = 1;
			startTime = startTimeMin;
			clipLength = sound.samples;
			volumeMin = .25f;
			volumeMax = .5f;
		}
		else if (name == "Grain_f4")
		{
			fadeSound = false;
			soundName = "4a";
			sound = (AudioClip)Resources.Load("Sounds/f4");
			aud.clip = sound;
			startTimeMin = 1;
			startTime = startTimeMin;
			clipLength = sound.samples;
			volumeMin = .25f;
			volumeMax = .5f;
		}
		else if (name == "Grain_f5")
		{
			fadeSound = false;
			soundName = "5a";
			sound = (AudioClip)Resources.Load("Sounds/f5");
			aud.clip = sound;
			startTimeMin = 1;
			startTime = startTimeMin;
			clipLength = sound.samples;
			volumeMin = .25f;
			volumeMax = .5f;
		}

		aud.playOnAwake = false;
		aud.maxDistance = 5555;
		aud.minDistance = 5555;
		aud.loop = false;
		aud.dopplerLevel = 0;
		aud.spatialBlend = 1;
		aud.pitch = 1;


		// Only slots 0–16 are filled. The sliding window in playGrains keeps its picks inside
		// them.
		pitches[0] = .125f;

		pitches[1] = .166f;

		pitches[2] = .2075f;

		pitches[3] = .25f;

		pitches[4] = .33f;

		pitches[5] = .4165f;

		pitches[6] = .5f;

		pitches[7] = .666f;

		pitches[8] = .8335f;

		pitches[9] = 1f;

		pitches[10] = 1.333f;

		pitches[11] = 1.667f;

		pitches[12] = 2f;

		pitches[13] = 2.666f;

		pitches[14] = 3.332f;

		pitches[15] = 4f;

		pitches[16] = 8f;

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

			// The window starts at slots 1–2 and rises until pitchMax reaches 17 (slots 15–16). It
			// then falls to slots 0–1 and turns back up. Random.Range excludes pitchMax, so a pick
			// never goes past slot 16.
			if (pitchMax > 16 || (pitchMin < 1 && !firstTime))
			{
				pitchInc *= -1;
				// Each reversal adds an extra count. With the first two reversals at grains 16 and
				// 31, grain 42 brings the count to 44 and ends the piece, so 41 grains play.
				beatCounter++;
			}
			pitchMin += pitchInc;
			pitchMax += pitchInc;

			beatCounter++;
			// Steps of 1–440 samples make successive grains start almost where the last one did. A
			// grain's window of 44–264599 samples decides how long it plays.
			startTime += Random.Range(1, 441);

			playTime = Random.Range(44, 264600);


			aud.timeSamples = startTime;

			aud.pitch = pitches[Random.Range(pitchMin, pitchMax)];

			thisVolume = Random.Range(volumeMin, volumeMax);

			if (fadeSound)
			{
				aud.volume = 0;
			}
			else
			{
				aud.volume = thisVolume;
			}

			// The wrap happens after timeSamples has been set, so the wrapped position is used by
			// the next grain.
			if (startTime > clipLength)
			{
				startTime = 1;
			}

			if (beatCounter < 44)
			{
				aud.Play();
			}
			else
			{
				endOfPiece = true;
			}

			Debug.Log(soundName + " pitch: " + aud.pitch.ToString());

			if (firstTime)
			{
				firstTime = false;
			}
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

			// Once a grain passes its window it stops, and the idle branch sets up the next grain
			// on the following frame.
			if (aud.timeSamples > (startTime + playTime))
			{
				aud.Stop();
				aud.volume = 0;
			}
		}
	}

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
