/*
 * Fills the scene manager's build list with one action per scene, so that loading a build index
 * runs that action and creates the scene's objects. Every scene gets the same set from Piece: a
 * camera with mouse look and movement, a reverb zone, a level loader and a numbered row of voice
 * objects, each carrying the piece's component.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

// The installation's six scenes, built as GameObjects, in the build list's order.
public static class Scenes
{
    public static void AddToBuild()
    {
        // Clearing first keeps the indices at 0 to 5 when this runs again, as it does before each
        // test.
        SceneManager.scenesInBuild.Clear();
        SceneManager.scenesInBuild.Add(() => Piece<granular2019_c>("Grain_c", 4, null));
        SceneManager.scenesInBuild.Add(() => Piece<granular2019_c1>("Grain_c", 4, null));
        SceneManager.scenesInBuild.Add(() => Piece<granular2019_d>("Grain_d", 4, null));
        SceneManager.scenesInBuild.Add(() => Piece<granular2019_f>("Grain_f", 5, null));
        SceneManager.scenesInBuild.Add(() => Piece<granular2019_g>("Grain_g", 3, null));
        SceneManager.scenesInBuild.Add(() =>
        {
            GameObject grains = new GameObject("Grains");
            grains.AddComponent<switcher>();
            Piece<granular_synthesis4a>("Grain", 4, grains.transform);
        });
    }

    private static void Piece<T>(string voice, int voices, Transform parent) where T : Component, new()
    {
        GameObject camera = new GameObject("Main Camera");
        camera.AddComponent<MouseLookNew>();
        camera.AddComponent<MoveCamera>();
        new GameObject("Reverb Zone").AddComponent<AudioReverbZone>();
        new GameObject("Level Loader").AddComponent<RandomLoadLevel>();
        for (int number = 1; number <= voices; number++)
        {
            // With "Grain_c" and 4 this makes Grain_c1 to Grain_c4, the names the tests look up.
            GameObject grain = new GameObject(voice + number);
            grain.AddComponent<T>();
            grain.transform.SetParent(parent);
        }
    }
}
