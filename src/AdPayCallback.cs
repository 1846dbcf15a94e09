/*
 * Receives payment results from the Android pay class as a comma-separated string and turns each
 * one into a single success or failure call to the action last registered through SetCallback.
 * Evledex4Unity.Init creates the object named PayCallback, gives that name to the pay class and
 * then adds this component. Every frame it also asks Evledex4Unity whether a new touch hit the
 * video icon and, if so, requests video ad type "14".
 */
using System;
using UnityEngine;

public class AdPayCallback : MonoBehaviour
{
    private Action<bool, string, string[]> callback_Bool;

	private static AdPayCallback mInstance;

    public static AdPayCallback Instance
    {
        get{
			return mInstance;
		}
    }

    void Awake()
    {
        Debug.Log("+++AdPayCallback Awake: ");
        mInstance = this;
		DontDestroyOnLoad(gameObject);
    }
    
    public void handleResult(string result) {
        Debug.Log("+++AdPayCallback handleResult: " + result);

        if (!string.IsNullOrEmpty(result))
        {
            string[] resultStr = result.Split(',');

            // A first field of "1" means success, and then at least three fields are needed; e.g.
            // "1,3,Pack1" logs 3 and Pack1 and invokes the action with true. Any other first
            // field, such as "0", reports false. The action is cleared after one use, so each
            // purchase needs a new SetCallback.
            if (resultStr[0].Equals("1"))
            {
                Debug.Log("+++AdPayCallback payid : " + resultStr[1]);
                Debug.Log("+++AdPayCallback payStr : " + resultStr[2]);

                if (callback_Bool != null)
                {
                    callback_Bool(true, null, null);
                    callback_Bool = null;
                }
            }
            else
            {
                if (callback_Bool != null)
                {
                    callback_Bool(false, null, null);
                    callback_Bool = null;
                }
            }

        }
    }
    
    public void SetCallback(Action<bool, string, string[]> action)
    {
        callback_Bool = action;
    }

    /// <summary>
    /// CheckInVideoIconArea is true only on the frame a first touch begins over a shown icon, so
    /// one tap requests one video.
    /// </summary>
    public void LateUpdate()
    {
        if (Evledex4Unity.Instance.CheckInVideoIconArea())
        {
            Evledex4Unity.Instance.ShowVideoAd("14");
        }
    }
}
