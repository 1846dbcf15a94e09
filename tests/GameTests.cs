using System;
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;

// The tests share the one started game and read what it prints, so they run one after another.
public class GameTests
{
    private static readonly string startLog;
    private static readonly float startToAd;

    static GameTests()
    {
        float start = Time.realtimeSinceStartup;
        startLog = Run(Player.Start, 5, "full-screen ad 10");
        startToAd = Time.realtimeSinceStartup - start;
    }

    private static Evledex4Unity Sdk
    {
        get { return Evledex4Unity.Instance; }
    }

    // Runs the action, then frames until the text is printed or the seconds pass; returns what was printed.
    private static string Run(Action action, float seconds = 0, string until = null)
    {
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try
        {
            action();
            float end = Time.realtimeSinceStartup + seconds;
            while (Time.realtimeSinceStartup < end && (until == null || !log.ToString().Contains(until)))
            {
                Player.Frame();
                Thread.Sleep(5);
            }
        }
        finally
        {
            Console.SetOut(console);
        }
        return log.ToString();
    }

    [Fact]
    public void StartInitialisesBothSdksAndShowsTheFirstAdAfterThreeSeconds()
    {
        Assert.Contains("[ad SDK] initialised with the activity", startLog);
        Assert.Contains("[pay SDK] initialised with the activity", startLog);
        Assert.Contains("[ad SDK] answers to AdVedioCallBack", startLog);
        Assert.Contains("[pay SDK] answers to PayCallback", startLog);
        Assert.Same(GameObject.Find("AdVedioCallBack"), AdVedioCallBack.Instance.gameObject);
        Assert.Same(GameObject.Find("PayCallback"), AdPayCallback.Instance.gameObject);
        Assert.InRange(startToAd, 3f, 4f);
    }

    [Fact]
    public void VideoWithCoinsGivesDoubleReward()
    {
        int coins = PlayerPrefs.GetInt("Coins", 0);
        AdVedioCallBack.Instance.SetCoinsValue(100);
        string log = Run(() => Sdk.ShowVideoAd("1"));
        Assert.Contains("[ad SDK] video icon hidden", log);
        Assert.Contains("[ad SDK] alert: Congratulations! Get a double rewards, Coins: 200", log);
        Assert.Equal(coins + 100, PlayerPrefs.GetInt("Coins", 0));

        AdVedioCallBack.Instance.SetCoinsValue(0);
        Assert.DoesNotContain("alert", Run(() => Sdk.ShowVideoAd("1")));
        Assert.Equal(coins + 100, PlayerPrefs.GetInt("Coins", 0));
    }
}
