/*
 * Checks the level loader's timing through whole scenes. Starting from scene 0, nothing is
 * replaced for the first seven minutes. A fresh scene's objects appear by eleven minutes, and that
 * new scene keeps its own loader for seven more. Console output is discarded, since the pieces log
 * as they play.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class LevelLoaderTests
{
    [Fact]
    public void LoaderSwitchesToARandomPieceEverySevenToElevenMinutes()
    {
        Player.Reset();
        Scenes.AddToBuild();
        Console.SetOut(TextWriter.Null);
        SceneManager.LoadScene(0);
        GameObject loader = GameObject.Find("Level Loader");
        GameObject voice = GameObject.Find("Grain_c1");
        while (Time.time < 7 * 60)
        {
            Player.Step(1 / 60f);
        }
        Assert.Same(loader, GameObject.Find("Level Loader"));
        Assert.Same(voice, GameObject.Find("Grain_c1"));

        // The loader's wait starts on the first frame: 11 minutes and a frame after it.
        while (GameObject.Find("Level Loader") == loader && Time.time < 11 * 60 + 2 / 60f)
        {
            Player.Step(1 / 60f);
        }
        float switched = Time.time;
        GameObject newLoader = GameObject.Find("Level Loader");
        Assert.NotSame(loader, newLoader);
        Assert.NotSame(voice, GameObject.Find("Grain_c1"));
        // Scenes 0 and 1 both name their first voice Grain_c1, so its name alone does not tell
        // which of them was loaded. Single also proves that the old objects were replaced and not
        // kept beside the new ones.
        GameObject newVoice = Assert.Single(new[] { "Grain_c1", "Grain_d1", "Grain_f1", "Grain_g1", "Grain1" }.Select(GameObject.Find).Where(found => found != null));
        // granular2019_d ends at 180 seconds since startup, long past by now: its voices stop at once.
        Assert.Equal(newVoice.name != "Grain_d1", newVoice.GetComponent<AudioSource>().isPlaying);

        while (Time.time < switched + 7 * 60)
        {
            Player.Step(1 / 60f);
        }
        Assert.Same(newLoader, GameObject.Find("Level Loader"));
    }
}
