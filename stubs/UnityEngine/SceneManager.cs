// Stand-in for the Unity engine, which does not run here: its scene loading, over a build list that the host fills.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        internal static AsyncOperation loading;

        // The host's part: the build list, its index the build index; each entry creates that scene's GameObjects.
        public static readonly List<Action> scenesInBuild = new List<Action>();

        public static void LoadScene(int sceneBuildIndex)
        {
            // Loads at once; Unity finishes LoadScene in the next frame.
            Player.Unload();
            scenesInBuild[sceneBuildIndex]();
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            loading = new AsyncOperation { sceneBuildIndex = sceneBuildIndex };
            return loading;
        }

        internal static void FinishLoading()
        {
            if (loading != null)
            {
                LoadScene(loading.sceneBuildIndex);
                loading.isDone = true;
                loading = null;
            }
        }
    }
}
