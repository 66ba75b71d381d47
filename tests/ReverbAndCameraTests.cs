/*
 * Checks the reverb animator, the mouse look and the camera mover, each on a bare GameObject with
 * no scene loaded, and the angle clamp on its own.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The stand-in's state is static, as Unity's is: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ReverbAndCameraTests
{
    [Fact]
    public void ReverbAnimatorSweepsEachSettingBetweenItsBounds()
    {
        Player.Reset();
        GameObject zone = new GameObject("Reverb Zone");
        AudioReverbZone reverbZone = zone.AddComponent<AudioReverbZone>();
        zone.AddComponent<ReverbAnimator>();
        // hf is indexed by frame number and entry 0 is unused, so hf[1] is the ratio after the
        // first Step.
        float[] hf = new float[3101];
        // Each minimum starts at or above what the run should reach and each maximum at or below
        // it, for example minHF at 2, the top of the ratio's sweep.
        float minHF = 2, maxTime = 0, maxDelay = 0;
        int minReverb = 0, maxReverb = 0, minReflections = 0, maxReflections = 0;
        for (int frame = 1; frame <= 3100; frame++)
        {
            Player.Step(1 / 60f);
            hf[frame] = reverbZone.decayHFRatio;
            minHF = Math.Min(minHF, hf[frame]);
            maxTime = Math.Max(maxTime, reverbZone.decayTime);
            minReverb = Math.Min(minReverb, reverbZone.reverb);
            maxReverb = Math.Max(maxReverb, reverbZone.reverb);
            minReflections = Math.Min(minReflections, reverbZone.reflections);
            maxReflections = Math.Max(maxReflections, reverbZone.reflections);
            maxDelay = Math.Max(maxDelay, reverbZone.reflectionsDelay);
        }

        // The ratio starts at 0.11 and climbs by 0.01 a frame.
        Assert.Equal(0.11f, hf[1], 3);
        Assert.Equal(0.12f, hf[2], 3);
        // hf[1..200] covers frames 1 to 199, and IndexOf finds the first frame with that maximum:
        // the top of the climb, where the ratio must be near 2 and then fall by 0.01.
        int top = Array.IndexOf(hf, hf[1..200].Max());
        Assert.InRange(hf[top], 1.99f, 2.01f);
        Assert.Equal(hf[top] - 0.01f, hf[top + 1], 3);
        Assert.InRange(minHF, 0.09f, 0.11f);
        Assert.InRange(maxTime, 9.99f, 10.01f);
        Assert.Equal(-1000, minReverb);
        Assert.Equal(1000, maxReverb);
        Assert.Equal(1008, maxReflections);
        Assert.Equal(-10008, minReflections);
        Assert.InRange(maxDelay, 0.2999f, 0.3001f);
        // A last delay below the maximum shows that the delay turned back down within the 3100
        // frames.
        Assert.True(reverbZone.reflectionsDelay < maxDelay);
    }

    [Fact]
    public void MouseLookEasesTowardTheMouseAndClampsIt()
    {
        Player.Reset();
        GameObject camera = new GameObject("Main Camera");
        MouseLookNew look = camera.AddComponent<MouseLookNew>();
        look.minimumX = -30;
        // The mouse gives a steady 1 on Mouse X on every frame.
        Input.SetAxis("Mouse X", 1);

        Player.Step(1 / 60f);
        Assert.Equal(-1 / 60f, look.rotationX, 5);
        Player.Step(1 / 60f);
        // The second frame adds the gap from -2 to the first value, over 60: -1/60 + (-2 + 1/60) /
        // 60, about -0.0497.
        Assert.Equal(-1 / 60f + (-2 + 1 / 60f) / 60, look.rotationX, 5);
        Quaternion rotation = camera.transform.localRotation;
        // A turn of rotationX degrees about the y axis, as Quaternion.AngleAxis builds it: y is
        // the sine and w the cosine of half the angle, rotationX * PI / 360 in radians.
        Assert.Equal(Math.Sin(look.rotationX * Math.PI / 360), rotation.y, 5);
        Assert.Equal(Math.Cos(look.rotationX * Math.PI / 360), rotation.w, 5);

        float least = 0;
        for (int frame = 0; frame < 600; frame++)
        {
            Player.Step(1 / 60f);
            // Over ten seconds the angle must stay within -30 to 360, and its least value must
            // reach minimumX exactly.
            Assert.InRange(look.rotationX, -30, 360);
            least = Math.Min(least, look.rotationX);
        }
        Assert.Equal(-30, least);
    }

    [Fact]
    public void ClampAngleBringsBackAnAngleBeyondAFullTurnBeforeClamping()
    {
        // 370 and -370 are expected to come back by a full turn to 10 and -10, inside their
        // ranges, while 350 is within a turn and is clamped to 20.
        Assert.Equal(10, MouseLookNew.ClampAngle(370, 0, 20));
        Assert.Equal(-10, MouseLookNew.ClampAngle(-370, -20, 0));
        Assert.Equal(20, MouseLookNew.ClampAngle(350, 0, 20));
    }

    [Fact]
    public void MoveCameraRaisesAndLowersByTenOncePerPress()
    {
        Player.Reset();
        GameObject camera = new GameObject("Main Camera");
        camera.AddComponent<MoveCamera>();

        // A pressed key lasts only until the end of the next Step, so the frame after it leaves y
        // at 10; two separate presses of DownArrow then lower it by 20, to -10.
        Input.PressKey(KeyCode.UpArrow);
        Player.Step(1 / 60f);
        Assert.Equal(10, camera.transform.position.y);
        Player.Step(1 / 60f);
        Assert.Equal(10, camera.transform.position.y);

        Input.PressKey(KeyCode.DownArrow);
        Player.Step(1 / 60f);
        Input.PressKey(KeyCode.DownArrow);
        Player.Step(1 / 60f);
        Assert.Equal(-10, camera.transform.position.y);
    }
}
