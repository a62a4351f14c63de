// Stand-in for Unity's Android bridge (AndroidJavaClass, AndroidJavaObject) and the Java classes the
// game calls through it (com.unity3d.player.UnityPlayer, the plug-in com.example.mylibrary.UnityBinder),
// not Android: a static call goes to the C# class of the same name here. Billing answers unpaid.
using System;
using UnityEngine;

namespace UnityEngine
{
    public class AndroidJavaObject { }

    public class AndroidJavaClass : AndroidJavaObject
    {
        readonly Type type;
        public AndroidJavaClass(string className) { type = typeof(AndroidJavaClass).Assembly.GetType(className, true); }

        public void CallStatic(string methodName, params object[] args) => type.GetMethod(methodName).Invoke(null, args);
        public T CallStatic<T>(string methodName, params object[] args) => (T)type.GetMethod(methodName).Invoke(null, args);
        public T GetStatic<T>(string fieldName) => (T)type.GetField(fieldName).GetValue(null);
    }
}

namespace com.unity3d.player
{
    public static class UnityPlayer
    {
        public static AndroidJavaObject currentActivity = new AndroidJavaObject();

        public static void UnitySendMessage(string gameObjectName, string methodName, string message) =>
            GameObject.Find(gameObjectName)?.SendMessage(methodName, message);
    }
}

namespace com.example.mylibrary
{
    public static class UnityBinder
    {
        /// <summary>The installed app's version (setting: APP_VERSION); 1.0 unless set.</summary>
        public static string appVersion = Environment.GetEnvironmentVariable("APP_VERSION") ?? "1.0";
        /// <summary>The market's version (setting: MARKET_VERSION); the app's own unless set.</summary>
        public static string marketVersion = Environment.GetEnvironmentVariable("MARKET_VERSION") ?? appVersion;
        /// <summary>Billing answers unpaid; only a test's own call sets this.</summary>
        public static bool paid;

        public static void InitPlugin(AndroidJavaObject activity)
        {
            Console.WriteLine("[plug-in] initialised");
            com.unity3d.player.UnityPlayer.UnitySendMessage("PluginManager", "OnInitPlugins", "ok");
        }

        public static string getAppVersion() => appVersion;
        public static string getMarketVersionFast() => marketVersion;

        public static void Payment1() => Payment(1);
        public static void Payment2() => Payment(2);
        public static void Payment3() => Payment(3);

        static void Payment(int product)
        {
            Console.WriteLine("[billing] product " + product + (paid ? " paid" : " not paid"));
            if (paid) com.unity3d.player.UnityPlayer.UnitySendMessage("PluginManager", "PaymentComplite", product.ToString());
        }
    }
}
