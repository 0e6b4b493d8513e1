// Each test starts the program afresh (no settings file) through the example's scene, with the
// console captured; time passes through the stand-in's frames.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class SceneTest : IDisposable
{
    protected readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;
    protected Scene scene;

    protected SceneTest()
    {
        File.Delete("PlayerPrefs.txt");
        Console.SetOut(output);
        scene = new Scene();
    }

    public void Dispose() => Console.SetOut(console);

    protected GameManager game => scene.game;
    protected float Seesaw => game.platformScript.rgbd.rotation;

    protected string Run(params string[] commands)
    {
        string status = null;
        foreach (var command in commands) status = scene.Run(command);
        return status;
    }

    protected static int Count(string name) => Host.objects.Count(o => o.name == name + "(Clone)");
    protected static GameObject Live(string name) => Host.objects.FirstOrDefault(o => o.name == name + "(Clone)");
    protected static int Enemies() => Count("Pizza") + Count("Hamburguer") + Count("Lollipop");

    // Cookies as they fall from the top, each caught by the character.
    protected void Collect(int cookies)
    {
        for (int i = 0; i < cookies; i++)
        {
            Object.Instantiate(game.collectable1Prefab, new Vector3(0, 0), Quaternion.identity);
            Run("hit Player Evolution1");
        }
    }

    protected void Until(Func<bool> condition, float seconds = 10)
    {
        for (int frame = 0; !condition(); frame++)
        {
            Assert.True(frame < seconds / Scene.Frame, "timed out");
            Host.Step(Scene.Frame);
        }
    }

    // Waits for the next power-up, has the character touch it, and names it.
    protected string CollectPowerup()
    {
        GameObject Powerup() => Live("MoreCookies") ?? Live("CookiesBomb") ?? Live("Upgrade");
        Until(() => Powerup() != null);
        var powerup = Powerup();
        Run("hit Player " + powerup.tag, "wait 1.1");
        return powerup.name.Replace("(Clone)", "");
    }

    // The warnings that began to fade in over that time, in order.
    protected List<string> Warnings(float seconds)
    {
        var seen = new List<string>();
        for (int frame = 0; frame < seconds / Scene.Frame; frame++)
        {
            bool showing = game.warningText.color.a > 0;
            Host.Step(Scene.Frame);
            if (!showing && game.warningText.color.a > 0) seen.Add(game.warningText.text);
        }
        return seen;
    }

    protected void Die() => Run("wait 1.1", "hit Player Enemy", "wait 0.2", "hit Seesaw GameOver");
}
