// Plain stand-ins for the Java side that the scripts call: Unity's player class, the activity, the logo view,
// the ad SDK and the pay SDK. Each prints one line of what a device would show.
using System;
using UnityEngine;
using android.app;
using com.unity3d.player;

namespace com.unity3d.player
{
    public static class UnityPlayer
    {
        public static Activity currentActivity = new Activity();

        /// <summary>
        /// The message is delivered at once, on the calling thread; Unity queues a UnitySendMessage
        /// from Java and runs it on the main thread later.
        /// </summary>
        public static void UnitySendMessage(string gameObject, string method, string message) => GameObject.Find(gameObject).SendMessage(method, message);
    }
}

namespace android.view
{
    public class Window { }
}

namespace android.app
{
    public class Activity
    {
        private readonly android.view.Window window = new android.view.Window();

        public android.view.Window getWindow() => window;

        /// <summary>
        /// The runnable runs at once on the caller's thread; Android's runOnUiThread posts it to
        /// the UI thread unless the caller is already on it.
        /// </summary>
        public void runOnUiThread(AndroidJavaRunnable runnable) => runnable();
    }
}

namespace com.lt.simpleimage
{
    public class SimpleView
    {
        public SimpleView(Activity activity) { }

        public void Show(android.view.Window window) => Console.WriteLine("[device] union logo shown over the window");

        public void Hide(android.view.Window window) => Console.WriteLine("[device] union logo hidden");
    }
}

namespace com.ad
{
    public static class AdSdk
    {
        private static string handler;
        private static int[] icon;

        private static void Show(string what) => Console.WriteLine("[ad SDK] " + what);

        public static void init(Activity activity) => Show("initialised with the activity");

        public static void setHandleName(Activity activity, string name)
        {
            handler = name;
            Show("answers to " + name);
        }

        public static void showFullAd(Activity activity, string type) => Show("full-screen ad " + type);

        public static void showVideo(Activity activity, string type)
        {
            Show("video ad " + type + " played to its end");
            UnityPlayer.UnitySendMessage(handler, "handleResult", "1");
        }

        public static void showExitDialog(Activity activity, string message) => Show("exit dialog: " + message);

        public static void showAlertDialog(string message) => Show("alert: " + message);

        public static void showVideoIcon(string imgName, string position, int x, int y, int w, int h, bool animation)
        {
            icon = new[] { x, y, w, h };
            Show("video icon " + imgName + " at " + x + "," + y + " size " + w + "x" + h);
        }

        public static void hiddenVideoIcon()
        {
            icon = null;
            Show("video icon hidden");
        }

        public static bool checkVideoIconClick(float x, float y) => icon != null && x >= icon[0] && y >= icon[1] && x < icon[0] + icon[2] && y < icon[1] + icon[3];
    }
}

namespace com.pay
{
    // A billing stand-in: it answers unpaid, unless a test's own call sets Paid.
    public static class PaySdk
    {
        public static bool Paid;
        private static string handler;

        public static void onCreate(Activity activity) => Console.WriteLine("[pay SDK] initialised with the activity");

        public static void setHandleName(string name)
        {
            handler = name;
            Console.WriteLine("[pay SDK] answers to " + name);
        }

        public static void doCharge(int payid, string payStr)
        {
            Console.WriteLine("[pay SDK] charge " + payid + " " + payStr + (Paid ? ": paid" : ": unpaid"));
            UnityPlayer.UnitySendMessage(handler, "handleResult", (Paid ? "1," : "0,") + payid + "," + payStr);
        }
    }
}
