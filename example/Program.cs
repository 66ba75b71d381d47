using System;
using UnityEngine;
using UnityEngine.SceneManagement;

// Loads one piece's scene and plays its frames, as the Unity player would.
public static class Program
{
    public static int Main(string[] args)
    {
        // SCENE must be a build index of the six scenes AddToBuild adds.
        if (args.Length != 2 || !int.TryParse(args[0], out int scene) || scene < 0 || scene > 5 || !int.TryParse(args[1], out int seconds))
        {
            Console.WriteLine("usage: dotnet run --project example -- SCENE SECONDS   (SCENE: 0 to 5)");
            return 1;
        }
        Scenes.AddToBuild();
        SceneManager.LoadScene(scene);
        // Fixed steps of 1/60 s, 60 to a second; zero or negative SECONDS plays no frame.
        for (int frame = 0; frame < seconds * 60; frame++)
        {
            Player.Step(1 / 60f);
        }
        return 0;
    }
}
