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

    /// <summary>
    /// Runs once before the first test: Run stops framing when "full-screen ad 10" appears, or
    /// after 5 s, so startToAd is the delay of the first ad plus at most one frame.
    /// </summary>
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
        // Console.Out is process-wide, so every line printed while the action and frames run goes
        // into log; the finally block restores the old writer even if the action throws.
        Console.SetOut(log);
        try
        {
            action();
            float end = Time.realtimeSinceStartup + seconds;
            // With the default of 0 seconds, end is already reached, so no frame runs and only
            // what the action prints at once is returned.
            while (Time.realtimeSinceStartup < end && (until == null || !log.ToString().Contains(until)))
            {
                Player.Frame();
                // Frames are paced by wall-clock time, so a short sleep keeps the loop from
                // spinning while delays measured in seconds elapse.
                Thread.Sleep(5);
            }
        }
        finally
        {
            Console.SetOut(console);
        }
        return log.ToString();
    }

    private static float SecondsUntil(Action action, string text)
    {
        float start = Time.realtimeSinceStartup;
        // Waits up to 7 s; the time returned can overshoot the real delay by up to one frame and
        // its sleep.
        Assert.Contains(text, Run(action, 7, text));
        return Time.realtimeSinceStartup - start;
    }

    private static string Touch(float x, float y, TouchPhase phase = TouchPhase.Began)
    {
        return Run(() =>
        {
            // The touch exists for exactly one frame and is cleared afterwards, so later frames do
            // not see it again.
            Input.touches = new[] { new Touch { phase = phase, position = new Vector2(x, y) } };
            Player.Frame();
            Input.touches = new Touch[0];
        });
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
        // Expects the first ad 3 to 4 s after start.
        Assert.InRange(startToAd, 3f, 4f);
    }

    [Fact]
    public void VideoWithCoinsGivesDoubleReward()
    {
        int coins = PlayerPrefs.GetInt("Coins", 0);
        // With 100 coins set, the test expects a doubled reward of 200 in the alert, while the
        // stored Coins total rises by only 100.
        AdVedioCallBack.Instance.SetCoinsValue(100);
        string log = Run(() => Sdk.ShowVideoAd("1"));
        Assert.Contains("[ad SDK] video icon hidden", log);
        Assert.Contains("[ad SDK] alert: Congratulations! Get a double rewards, Coins: 200", log);
        Assert.Equal(coins + 100, PlayerPrefs.GetInt("Coins", 0));

        // With 0 coins, no alert may appear and the Coins total must stay as it was.
        AdVedioCallBack.Instance.SetCoinsValue(0);
        Assert.DoesNotContain("alert", Run(() => Sdk.ShowVideoAd("1")));
        Assert.Equal(coins + 100, PlayerPrefs.GetInt("Coins", 0));
    }

    [Fact]
    public void FullScreenAdAndBannerFollowNoAds()
    {
        Assert.Contains("[ad SDK] full-screen ad 3", Run(() => Sdk.ShowFullScreenAd("3")));
        PlayerPrefs.SetInt("NoAds", 1);
        try
        {
            // With NoAds set to 1, both calls must print nothing at all.
            Assert.Equal("", Run(() => { Sdk.ShowFullScreenAd("3"); Sdk.ShowBanner("top"); }));
        }
        finally
        {
            PlayerPrefs.SetInt("NoAds", 0);
        }
    }

    [Fact]
    public void DelayedFullScreenAdWaitsForItsTypeAndCanBeCancelled()
    {
        AdVedioCallBack callback = AdVedioCallBack.Instance;
        // Expects type 11 to wait 5 to 6 s and type 4 between 0.3 and 1 s; cancelling straight
        // away must keep any ad from showing within 0.6 s.
        Assert.InRange(SecondsUntil(() => callback.ShowDelayFullScreen("11"), "full-screen ad 11"), 5f, 6f);
        Assert.InRange(SecondsUntil(() => callback.ShowDelayFullScreen("4"), "full-screen ad 4"), 0.3f, 1f);
        Assert.DoesNotContain("full-screen ad", Run(() => { callback.ShowDelayFullScreen("4"); callback.CancelPauseAd(); }, 0.6f));
    }

    [Fact]
    public void VideoAdCallsItsCallbackOnceAndOnlyWhenWatched()
    {
        int calls = 0;
        AdVedioCallBack.Instance.SetCallback(() => calls++);
        // Results "" and "0" are not a watched video, so the callback must not run.
        Run(() => { AdVedioCallBack.Instance.handleResult(""); AdVedioCallBack.Instance.handleResult("0"); });
        Assert.Equal(0, calls);
        // The stub always reports "1", so two watched videos give one call only if the callback is
        // dropped after its first use.
        Run(() => { Sdk.ShowVideoAd("2"); Sdk.ShowVideoAd("2"); });
        Assert.Equal(1, calls);
    }

    [Fact]
    public void TouchThatBeginsOnTheVideoIconShowsVideo14()
    {
        // The icon covers x from 100 to 149 and y from 200 to 239 in the stub's hit test, so
        // (120,220) is inside and (160,220) is outside.
        Run(() => Sdk.ShowVideoIcon("icon", "right", 100, 200, 50, 40, false));
        try
        {
            Assert.Contains("[ad SDK] video ad 14", Touch(120, 220));
            // Only a touch that begins on the icon counts; a Moved touch at the same point must
            // not start video 14.
            Assert.DoesNotContain("video ad", Touch(120, 220, TouchPhase.Moved));
            Assert.DoesNotContain("video ad", Touch(160, 220));
        }
        finally
        {
            Run(Sdk.HiddenVideoIcon);
        }
        // Once the icon is hidden, the hit test fails and the same touch shows nothing.
        Assert.DoesNotContain("video ad", Touch(120, 220));
    }

    [Fact]
    public void PriceOfListedProductOnly()
    {
        // Expects the listed price of Pack2, and an empty string for a product that is not listed.
        Assert.Equal("$2.49", Sdk.GetPrice("Pack2"));
        Assert.Equal("", Sdk.GetPrice("Pack9"));
    }

    [Fact]
    public void PayChargesTheProductAndAnswersItsCallback()
    {
        bool? paid = null;
        AdPayCallback.Instance.SetCallback((ok, _, _) => paid = ok);
        // PaySdk.Paid is false by default, so the charge (pay id 7 for Pack2) is reported unpaid
        // and the callback gets false.
        Assert.Contains("[pay SDK] charge 7 Pack2", Run(() => Sdk.Pay("Pack2")));
        Assert.False(paid);

        com.pay.PaySdk.Paid = true;
        try
        {
            AdPayCallback.Instance.SetCallback((ok, _, _) => paid = ok);
            Run(() => Sdk.Pay("Pack2"));
            Assert.True(paid);
        }
        finally
        {
            com.pay.PaySdk.Paid = false;
        }
        // A product that is not listed must never reach doCharge.
        Assert.DoesNotContain("charge", Run(() => Sdk.Pay("Pack9")));
    }

    [Fact]
    public void MaskLogoShowsOnceAndHides()
    {
        string log = Run(() => { Sdk.ShowMaskLogo(); Sdk.ShowMaskLogo(); Sdk.CloseMaskLogo(); });
        // Exact equality shows that the second ShowMaskLogo printed nothing and the close printed
        // one line.
        Assert.Equal("[device] union logo shown over the window\n[device] union logo hidden\n", log);
    }

    [Fact]
    public void ExitGameAsksAndToastShowsItsText()
    {
        // Both texts pass through the ad SDK: the exit question as a dialog, and the toast as an
        // alert.
        Assert.Contains("[ad SDK] exit dialog: Are you sure exit game?", Run(Sdk.ExitGame));
        Assert.Contains("[ad SDK] alert: Well done", Run(() => Sdk.Toast("Well done")));
    }
}
