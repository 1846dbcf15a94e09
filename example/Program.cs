// The example does Unity's part (the start, frames, a touch), then the calls a game's scripts make.
using System;
using System.Threading;
using UnityEngine;

Player.Start();
float end = Time.realtimeSinceStartup + 4;
while (Time.realtimeSinceStartup < end)
{
    Player.Frame();
    Thread.Sleep(16);
}

Evledex4Unity sdk = Evledex4Unity.Instance;
Console.WriteLine("Price of Pack1: " + sdk.GetPrice("Pack1"));
AdPayCallback.Instance.SetCallback((paid, _, _) => Console.WriteLine("Pack1 paid: " + paid));
sdk.Pay("Pack1");

AdVedioCallBack.Instance.SetCallback(() => Console.WriteLine("Video watched: reward given"));
sdk.ShowVideoAd("1");

sdk.ShowVideoIcon("video_icon", "right", 600, 100, 120, 120, true);
Input.touches = new[] { new Touch { phase = TouchPhase.Began, position = new Vector2(650, 150) } };
Player.Frame();
Input.touches = new Touch[0];

sdk.ShowMaskLogo();
sdk.CloseMaskLogo();
sdk.ExitGame();
