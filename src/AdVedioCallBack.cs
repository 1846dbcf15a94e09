/*
 * Holds a one-shot action that runs when the Android ad side reports result "1", and schedules
 * full-screen ads after a delay. Awake sets the singleton, keeps the object across scene loads and
 * queues ad type "10" after three seconds. SetCoinsValue arms a reward that hides the video icon,
 * adds the coins through PlayerMNG and shows a toast quoting twice that amount.
 */
using System;
using System.Collections;
using UnityEngine;

public class AdVedioCallBack : MonoBehaviour {
    private Action callback;

    public int coins = 0;

	private static AdVedioCallBack mInstance;

    public static AdVedioCallBack Instance
    {
        get{
			return mInstance;
		}
    }

    void Awake()
    {
        Debug.Log("+++AdVedioCallBack Awake: ");
        mInstance = this;
        // 设置控制类为永久不释放
        DontDestroyOnLoad(gameObject);

        ShowDelayFullScreen("10");
    }
    
    public void handleResult(string result) {
        Debug.Log("+++AdVedioCallBack handleResult: " + result);

        if (!string.IsNullOrEmpty(result))
        {
            // int.Parse throws on non-numeric text; any number other than 1 leaves the action
            // armed for a later result.
            int resultNum = int.Parse(result);
            
            if (resultNum == 1)
            {
                Debug.Log("+++AdVedioCallBack");
                
                if (callback != null)
                {
                    callback();
                    callback = null;
                }
            }
        }
    }
    
    public void SetCallback(Action action)
    {
        callback = action;
    }
    
    IEnumerator IEShowDelay(string adNumber)
    {
        float delaySec = 0;

        Debug.Log("+++ IEnumerator IEShowDelay()");

        if (adNumber == "11")
            delaySec = 5;
        else if (adNumber == "10")
            delaySec = 3;
        else
            delaySec = .3f;

        // Real time keeps the wait running even when Time.timeScale is zero; e.g. type "11"
        // requested at 2.0 s shows at 7.0 s, and types not listed wait 0.3 s.
        float now = Time.realtimeSinceStartup + delaySec;

        while (Time.realtimeSinceStartup < now)
            yield return 0;
        
        Evledex4Unity.Instance.ShowFullScreenAd(adNumber);

        Debug.Log("+++ Show Delay Ad after " + delaySec + " seconds");
    }
    
    public void ShowDelayFullScreen(string adNumber)
    {
        Debug.Log("+++ void ShowDelayFullScreen(string adNumber)");
       
            // Started by method name so CancelPauseAd can stop it by the same name; that stops
            // every pending wait of this object at once.
            StartCoroutine("IEShowDelay", adNumber);
    }
    
    public void CancelPauseAd()
    {
        Debug.Log("+++ void CancelPauseAd()");
        StopCoroutine("IEShowDelay");
    }

    public void SetCoinsValue(int coins)
    {
        this.coins = coins;

        // Zero or negative coins arm nothing and leave any earlier action in place.
        if(coins > 0)
            SetCallback(VideoDoubleCallBack);
    }

    public void VideoDoubleCallBack()
    {
        Evledex4Unity.Instance.HiddenVideoIcon();
        PlayerMNG.Instance.UpdateCoins(coins);
        Evledex4Unity.Instance.ShowVideoRewardDlg(coins);
    }
}
