/*
 * Checks every piece from outside. It reads the lines the piece logs to the console, which Load
 * sends to this test's StringWriter. It also reads each voice's AudioSource and, by reflection,
 * private fields such as the pitch table. Each play loop stops on a log condition or on a time
 * cap, so a piece that never finishes fails an assertion instead of hanging.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Each piece through the example's own scene, played at 60 frames a second.
public class PieceTests
{
    /// <summary>
    /// xUnit creates a new instance for every test, so each test's log starts empty.
    /// </summary>
    private readonly StringWriter log = new StringWriter();

    private void Load(int scene)
    {
        // Reset clears the objects, clock and input left by an earlier test before the build list
        // is refilled and the scene is loaded.
        Player.Reset();
        Scenes.AddToBuild();
        Console.SetOut(log);
        SceneManager.LoadScene(scene);
    }

    private static T[] Voices<T>(params string[] names) where T : Component
    {
        // Find gives null for a missing name, so a wrong voice name fails here with a
        // NullReferenceException.
        return names.Select(name => GameObject.Find(name).GetComponent<T>()).ToArray();
    }

    private string[] Lines(string start)
    {
        // Lines are matched by their start, so a voice's lines are picked out by its tag, for
        // example "1a pitch: ".
        return log.ToString().Split('\n').Where(line => line.StartsWith(start)).ToArray();
    }

    private static float[] Pitches(object voice)
    {
        // The private pitches field is read by reflection; GetField gives null for a type without
        // that field, and the test then throws.
        return (float[])voice.GetType().GetField("pitches", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(voice);
    }

    // Plays a second at a time until the log holds a finish for each voice.
    private void PlayUntil(string finish, int voices, float seconds)
    {
        // Regex.Matches counts every occurrence in the whole log. Play stops once the voices'
        // finishes are all there or the clock reaches seconds, and it can run up to a second past
        // that, since a whole second is played per pass.
        while (Regex.Matches(log.ToString(), finish).Count < voices && Time.time < seconds)
        {
            for (int frame = 0; frame < 60; frame++)
            {
                Player.Step(1 / 60f);
            }
        }
    }

    [Fact]
    public void Granular2019_cPlaysFromTheClipsStartUntilItsStartPassesTheEnd()
    {
        Load(0);
        granular2019_c[] voices = Voices<granular2019_c>("Grain_c1", "Grain_c2", "Grain_c3", "Grain_c4");
        float[] firstPitch = new float[4];
        // Stepping one frame at a time lets the pitch be checked on every frame a voice plays; 400
        // seconds bounds the run.
        while (Lines("").Count(line => line.Contains("HAS FINISHED")) < 4 && Time.time < 400)
        {
            Player.Step(1 / 60f);
            for (int v = 0; v < 4; v++)
            {
                if (voices[v].aud.isPlaying)
                {
                    Assert.Contains(voices[v].aud.pitch, Pitches(voices[v]));
                    // Keeps the pitch from the first frame the voice was playing; a zero entry
                    // means no such frame has been seen yet.
                    firstPitch[v] = firstPitch[v] == 0 ? voices[v].aud.pitch : firstPitch[v];
                }
            }
        }

        for (int v = 0; v < 4; v++)
        {
            // A line such as "1a's startTime: 5000, ..." splits on spaces into "1a's",
            // "startTime:" and "5000,", so the third word without its comma is the start.
            int[] starts = Lines((v + 1) + "a's startTime: ").Select(line => int.Parse(line.Split(' ')[2].TrimEnd(','))).ToArray();
            Assert.Equal(1, starts[0]);
            // Zipping the starts with themselves pairs each later start with the one before it:
            // each must be larger, and below 1323000.
            Assert.All(starts.Skip(1).Zip(starts), pair => Assert.True(pair.First > pair.Second && pair.First < 1323000));
            Assert.Contains(firstPitch[v], Pitches(voices[v]).Take(12));
            Assert.Single(Lines((v + 1) + "a HAS FINISHED"));
            Assert.False(voices[v].aud.isPlaying);
        }
    }

    [Fact]
    public void Granular2019_c1PlaysEachGrainInAWindowThatMovesByOne()
    {
        Load(1);
        granular2019_c1[] voices = Voices<granular2019_c1>("Grain_c1", "Grain_c2", "Grain_c3", "Grain_c4");
        // Each voice's window is expected to start at 0 to 4; windows counts the pitchMin lines
        // already checked for each voice.
        int[] min = { 0, 0, 0, 0 }, max = { 4, 4, 4, 4 }, windows = new int[4];
        while (Lines("").Count(line => line.Contains("HAS FINISHED")) < 4 && Time.time < 400)
        {
            Player.Step(1 / 60f);
            for (int v = 0; v < 4; v++)
            {
                string[] logged = Lines((v + 1) + "a pitchMin: ");
                if (logged.Length > windows[v])
                {
                    windows[v] = logged.Length;
                    // The first number found is the voice's own tag, such as the 2 of "2a", so it
                    // is skipped; the next two are the window's new min and max.
                    int[] window = Regex.Matches(logged[^1], @"-?\d+").Skip(1).Select(found => int.Parse(found.Value)).ToArray();
                    // Both ends must move together by one step, up or down: from 0 to 4 the next
                    // window is 1 to 5.
                    Assert.Equal(1, Math.Abs(window[0] - min[v]));
                    Assert.Equal(window[0] - min[v], window[1] - max[v]);
                    (min[v], max[v]) = (window[0], window[1]);
                    // A C# range leaves out its end, so with a window of 1 to 5 the pitch must be
                    // one of entries 1 to 4.
                    Assert.Contains(voices[v].aud.pitch, Pitches(voices[v])[min[v]..max[v]]);
                }
            }
        }
        Assert.All(windows, count => Assert.True(count >= 2));
        Assert.Equal(4, Lines("").Count(line => line.Contains("HAS FINISHED")));
    }

    [Fact]
    public void Granular2019_dPlaysShortGrainsAndStopsAt180Seconds()
    {
        Load(2);
        granular2019_d[] voices = Voices<granular2019_d>("Grain_d1", "Grain_d2", "Grain_d3", "Grain_d4");
        int[] grains = new int[4];
        bool[] playing = new bool[4];
        while (Time.time < 179.9f)
        {
            Player.Step(1 / 60f);
            for (int v = 0; v < 4; v++)
            {
                // A grain is counted on each frame where a voice goes from silent to playing;
                // nearly 180 seconds, about 10790 frames, must hold more than 100 per voice.
                grains[v] += voices[v].aud.isPlaying && !playing[v] ? 1 : 0;
                playing[v] = voices[v].aud.isPlaying;
            }
        }
        Assert.Empty(Lines("").Where(line => line.Contains("has finished")));
        Assert.All(grains, count => Assert.True(count > 100));

        // Stops once four finishes are logged or at 181 seconds.
        PlayUntil("has finished", 4, 181);
        for (int v = 0; v < 4; v++)
        {
            string finished = Assert.Single(Lines((v + 1) + "a has finished, at  "));
            // "1a has finished, at  180.01" split on single spaces gives an empty word for the
            // double space, so index 5 is the time; the range allows about three frames past 180.
            Assert.InRange(float.Parse(finished.Split(' ')[5]), 180, 180.05f);
            Assert.False(voices[v].aud.isPlaying);
        }
    }

    [Fact]
    public void Granular2019_fPlaysEachVoicesOwnClipAndFinishesAfter44Beats()
    {
        Load(3);
        granular2019_f[] voices = Voices<granular2019_f>("Grain_f1", "Grain_f2", "Grain_f3", "Grain_f4", "Grain_f5");
        PlayUntil("has finished", 5, 400);

        for (int v = 0; v < 5; v++)
        {
            // Grain_f1's clip must be named f1, and so on up to Grain_f5's f5.
            Assert.Equal("f" + (v + 1), voices[v].aud.clip.name);
            // 44 beats: 42 grains, and a beat more at each of the two turns of the pitch window.
            Assert.Equal(42, Lines((v + 1) + "a pitch: ").Length);
            Assert.Single(Lines((v + 1) + "a has finished"));
            Assert.False(voices[v].aud.isPlaying);
        }
    }

    [Fact]
    public void Granular2019_gKeepsEachVoiceInItsRangeAndEndsOnceThePlayTimePassesThreeMinutes()
    {
        Load(4);
        // The loader would switch to another piece long before these voices finish.
        GameObject.Find("Level Loader").GetComponent<RandomLoadLevel>().enabled = false;
        // Allows up to eight hours of play; PlayUntil stops as soon as all three voices have
        // logged HAS FINISHED.
        PlayUntil("HAS FINISHED", 3, 8 * 3600);

        // The last word of each playing line must lie in that voice's range: 0 to 1 for 1a and 2
        // to 4 for 3a.
        Assert.All(Lines("1a playing g2 "), line => Assert.InRange(float.Parse(line.Split(' ')[^1]), 0, 1));
        Assert.All(Lines("3a playing g2 "), line => Assert.InRange(float.Parse(line.Split(' ')[^1]), 2, 4));
        foreach (string voice in new[] { "2a", "3a" })
        {
            // The seventh word of a playing line is its play time; for 2a and 3a it must rise with
            // every line and stay below 3 * 60 * 44100.
            int[] playTimes = Lines(voice + " playing g2 ").Select(line => int.Parse(line.Split(' ')[6])).ToArray();
            Assert.All(playTimes.Skip(1).Zip(playTimes), pair => Assert.True(pair.First > pair.Second && pair.First < 3 * 60 * 44100));
        }
        // 1a's play time is halved for a grain under pitch 0.5, and that grain's alone: the voice ends too.
        Assert.All(new[] { "1a", "2a", "3a" }, voice => Assert.Single(Lines(voice + " HAS FINISHED")));
    }

    [Fact]
    public void Granular_synthesis4aStopsAllVoicesOnceGrain3PassesTheEndOfItsClip()
    {
        Load(5);
        switcher grains = GameObject.Find("Grains").GetComponent<switcher>();
        granular_synthesis4a[] voices = Voices<granular_synthesis4a>("Grain1", "Grain2", "Grain3", "Grain4");
        List<float> volumes = new List<float>();
        // The loop ends when the switcher on Grains sets end, or at 400 seconds.
        while (!grains.end && Time.time < 400)
        {
            Player.Step(1 / 60f);
            // Only frames where Grain4 is playing add a volume.
            if (voices[3].aud.isPlaying)
            {
                volumes.Add(voices[3].aud.volume);
            }
        }
        // Each of Grain4's grains draws its volume from 0.5 to 0.75 anew, to the end.
        Assert.All(volumes, volume => Assert.InRange(volume, 0.5f, 0.75f));
        Assert.Contains(volumes.Skip(volumes.Count / 2), volume => volume > 0.6f);
        // startTime is a private int read by reflection; when the loop ends, Grain3's must lie
        // past the last sample of its clip.
        int start = (int)typeof(granular_synthesis4a).GetField("startTime", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(voices[2]);
        Assert.True(start > voices[2].aud.clip.samples);

        // One frame after end is set, all four voices must be silent, and the log must hold a
        // finish from each.
        Player.Step(1 / 60f);
        Assert.All(voices, voice => Assert.False(voice.aud.isPlaying));
        Assert.Equal(4, Lines("").Count(line => line.Contains("has finished at: ")));
    }
}
