/*
 * Bridges the game to two Android Java classes, one for ads and one for payments, whose fully
 * qualified names are read at startup from 0.dat in streaming assets. The singleton is created on
 * first use and kept across scenes; OnGameStart triggers ILoad, which reads the file and then runs
 * Init to bind both classes to the current activity and create the AdVedioCallBack and PayCallback
 * objects whose names are handed to the Java side. Most public methods forward to static Java
 * calls and need Init to have run. A product table maps store ids to charge indexes and display
 * prices.
 */
using System.Collections;
using UnityEngine;

public class Evledex4Unity : MonoBehaviour
{

	private static Evledex4Unity mInstance;

    public static Evledex4Unity Instance
    {
        get{
            // Unity's overloaded null check also treats a destroyed component as null, so a fresh
            // object is made in that case too.
            if (mInstance == null)
            {
                GameObject obj = new GameObject("Evledex4Unity");
                mInstance = obj.AddComponent<Evledex4Unity>();
                DontDestroyOnLoad(obj);
            }
            return mInstance;
        }
    }

    private AndroidJavaClass mAndroidAdClass;
    private AndroidJavaClass mAndroidPayClass;
    private AndroidJavaObject mMaskView;
    private AndroidJavaObject mActivity;
    private AndroidJavaObject mWindow;

    private string AndroidAdClassName = "";
    private readonly string UnityPlayerName = "com.unity3d.player.UnityPlayer";
    private string AndroidPayClassName = "";

    private bool isShowMask = false;

    private bool isShowVideoIcon = false;

    /// <summary>
    /// By default this runs after the first scene loads; reading Instance here creates the object.
    /// </summary>
    [RuntimeInitializeOnLoadMethod]
    static void OnGameStart()
    {
        Instance.Load();
    }

	public void Load()
	{
        string path = Application.streamingAssetsPath + "/0.dat";
        
        StartCoroutine(ILoad(path));
	}

    IEnumerator ILoad(string path)
    {
        // WWW is used because on Android streaming assets sit inside the APK and cannot be read
        // with plain file IO.
        WWW www = new WWW(path);
        
        yield return www;

        string name = www.text;
        www.Dispose();
        Debug.Log("+++--- name: " + name);

        // The file must hold the ad class name and the pay class name joined by an underscore;
        // e.g. "a.b.Ad_c.d.Pay" gives "a.b.Ad" and "c.d.Pay". With fewer than two parts this
        // throws and Init never runs.
        string[] names = name.Split('_');

        AndroidAdClassName = names[0];
        AndroidPayClassName = names[1];

       	Init();
    }

    public string[] productArr =  {"Rayo","PackRayo","TrainPro","TrainExp","AgentePro","AgenteExp","Pack1","Pack2","Pack3","5000Monedas","2500Monedas","1000Monedas","500Monedas","250Monedas","125Monedas","75Monedas","30Monedas","PackStarter"};
    public string[] pricesArr = {"$1.49","$3.99","$1.49","$3.99","$1.49","$3.99","$1.49","$2.49","$3.99","$127.49","$76.99","$49.99","$24.99","$18.99","$11.99 ","$4.99","$2.49","US$4.49"};
    /// <summary>
    /// Linear search whose position indexes the parallel pricesArr, so both arrays must keep the
    /// same order; e.g. "Pack2" is index 7 and gives "$2.49". An unknown id returns an empty
    /// string.
    /// </summary>
    public string GetPrice(string productId)
    {
        int i = 0;
        foreach (string prId in productArr)
        {
            if (prId.Equals(productId))
                return pricesArr[i];

            i++;
        }
        return "";
    }

    /// <summary>
    /// The ad class receives the activity through init and the pay class through onCreate before
    /// any other call; the window is fetched for the logo overlay.
    /// </summary>
    void Init()
    {
        if(mAndroidAdClass == null)
            mAndroidAdClass = new AndroidJavaClass(AndroidAdClassName);

        if(mAndroidPayClass == null)
            mAndroidPayClass = new AndroidJavaClass(AndroidPayClassName);

        if (mActivity == null)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass(UnityPlayerName))
            {
                mActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
            }
        }

        if (mAndroidAdClass != null && mActivity != null)
            mAndroidAdClass.CallStatic("init", mActivity);

        if (mAndroidPayClass != null && mActivity != null)
            mAndroidPayClass.CallStatic("onCreate",mActivity);

        if (mWindow == null && mActivity != null)
            mWindow = mActivity.Call<AndroidJavaObject>("getWindow");

        //Android视频广告回调
        GameObject videoCallbackObj = new GameObject();
        videoCallbackObj.name = "AdVedioCallBack";
        // The ad class gets this name before the component is added, so it must match the object's
        // name exactly.
        SetHandleName(videoCallbackObj.name);
        videoCallbackObj.AddComponent<AdVedioCallBack>();


        //充值回调
        GameObject payCallbackObj = new GameObject();

        payCallbackObj.name = "PayCallback";


        if (mAndroidPayClass != null) mAndroidPayClass.CallStatic("setHandleName", payCallbackObj.name);

        payCallbackObj.AddComponent<AdPayCallback>();
    }
    
    void SetHandleName(string name)
    {
        mAndroidAdClass.CallStatic("setHandleName", mActivity, name);
    }
    
    //显示联盟Logo
    public void ShowMaskLogo()
    {
        if (!isShowMask)
        {
            isShowMask = true;
            // The overlay is a Java view, so it is created and shown on the Android UI thread;
            // isShowMask stops repeated calls from posting it twice.
            mActivity.Call("runOnUiThread", new AndroidJavaRunnable(ShowMask));
        }
    }
    
    void ShowMask()
    {
        if(mMaskView == null)
            mMaskView = new AndroidJavaObject("com.lt.simpleimage.SimpleView",mActivity);

        if (mMaskView != null)
            mMaskView.Call("Show", mWindow);
    }
    
    void HideMask()
    {
        if(mMaskView == null)
            mMaskView = new AndroidJavaObject("com.lt.simpleimage.SimpleView",mActivity);

        if(mMaskView != null)
            mMaskView.Call("Hide", mWindow);
    }
    
    //关闭联盟Logo
    public void CloseMaskLogo()
    {
        if (isShowMask)
        {
            isShowMask = false;
            mActivity.Call("runOnUiThread", new AndroidJavaRunnable(HideMask));
        }
    }
    
    public void ShowBanner(string position)
    {
        // Nothing is shown here: with NoAds unset or zero only a log line is written.
        if (PlayerPrefs.GetInt("NoAds", 0) == 0)
            Debug.Log("+++ ShowBanner: " + position);
    }
    
    public void CloseBanner()
    {
        Debug.Log("+++ CloseBanner: ");
    }
    
    public void ShowFullScreenAd(string type)
    {
        // A nonzero NoAds preference skips full-screen ads; ShowVideoAd below is not gated by it.
        if (PlayerPrefs.GetInt("NoAds", 0) == 0)
        {
            Debug.Log("+++ ShowFullScreenAd: " + type);

            mAndroidAdClass.CallStatic("showFullAd",  mActivity, type);
        }
    }
    
    public void ShowVideoAd(string type)
    {
        Debug.Log("+++ ShowVideoAd: " + type);
        mAndroidAdClass.CallStatic("showVideo", mActivity, type);
    }
    
    public void MoreGame()
    {

    }
    
    public void ExitGame()
    {
        if (mAndroidAdClass != null)
        {
            Debug.Log("+++ ExitGame: ");
            mAndroidAdClass.CallStatic("showExitDialog", mActivity, "Are you sure exit game?");
        }
    }

    public void Toast(string msg)
    {
        Debug.Log("+++ Show Toast:" + msg);
        mAndroidAdClass.CallStatic("showAlertDialog", msg);
    }

    public void Pay(string payStr)
    {
        int i = 0;
        // Each matching entry charges with its position as payid; e.g. "1000Monedas" charges id
        // 11, and an unknown id charges nothing.
        foreach (string prId in productArr)
        {
            if (prId.Equals(payStr))
                Pay(i, payStr);

            i++;
        }
    }

    public void Pay(int payid, string payStr)
    {
        if (mAndroidPayClass != null)
        {
            Debug.Log("+++ pay id: " + payid);
            Debug.Log("+++ pay Str: " + payStr);

            mAndroidPayClass.CallStatic("doCharge", payid, payStr);
        }
    }

    public void ShowVideoRewardDlg(int coin)
    {
        // The shown amount is twice the argument; e.g. 50 coins reads 100.
        string text = string.Format("Congratulations! Get a double rewards, Coins: {0}", coin*2);

        Toast(text);
    }
    
    public void ShowVideoIcon(string imgName, string position, int x, int y, int w, int h, bool animation)
    {
        // The flag lets CheckInVideoIconArea test touches; HiddenVideoIcon clears it.
        isShowVideoIcon = true;
        mAndroidAdClass.CallStatic("showVideoIcon", imgName, position, x, y, w, h, animation);
    }
    
    public void HiddenVideoIcon()
    {
        Debug.Log("+++ HiddenVideoIcon()");
        isShowVideoIcon = false;
        mAndroidAdClass.CallStatic("hiddenVideoIcon");
    }

    public void ShowVideoIcon0()
    {

    }

    public void ShowVideoIcon1()
    {


    }

    public bool CheckInVideoIconArea()
    {
        if (isShowVideoIcon)
        {
            // Only the first touch in its Began phase is tested, so holding a finger does not
            // retrigger; the position, in Unity screen pixels from the bottom-left, goes unchanged
            // to the Java class, which decides whether it hits the icon.
            if (Input.touchCount > 0)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Began)
                {
                    float touchX = Input.GetTouch(0).position.x;
                    float touchY = Input.GetTouch(0).position.y;

                    bool flag = mAndroidAdClass.CallStatic<bool>("checkVideoIconClick", touchX, touchY);

                    Debug.Log("+++ CheckInVideoIconArea : x: " + touchX + " y: " + touchY + "flag: " + flag);

                    return flag;
                }
            }
        }
        
        return false;
    }
}
