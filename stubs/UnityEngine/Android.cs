// Stand-in for the Android host activity behind AndroidJavaClass("com.unity3d.player.UnityPlayer").
// Each call is printed and kept; no ads are served here, so questions about ads are answered
// "NotReady", and permission requests "GRANTED", on the next frame through the message that the
// host sends to the object named ZenvirixCMS.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        /// <summary>Every call made to the host activity, as "Method arg1 arg2".</summary>
        public static readonly List<string> calls = new List<string>();

        public void Dispose() { GC.SuppressFinalize(this); }

        public void Call(string methodName, params object[] args)
        {
            string line = (methodName + " " + string.Join(" ", args)).Trim();
            calls.Add(line);
            Console.WriteLine("Android: " + line);
            string arg = args.Length > 0 ? args[0].ToString() : string.Empty;
            switch (methodName)
            {
                case "IsInterstitialAvailable": Answer("InterstitialStatus", "NotReady#" + arg); break;
                case "IsVideoRewardAvailable": Answer("VideoRewardStatus", "NotReady#" + arg); break;
                case "IsStickeeAdsAvailable": Answer("StickeeStatus", "NotReady#" + arg); break;
                case "IsBannerAvailable": Answer("BannerStatus", "NotReady"); break;
                case "CheckPermission":
                case "CheckAndRequestPermission": Answer("OnPermissionStatus", "GRANTED#" + arg); break;
            }
        }

        static void Answer(string method, string message)
        {
            EngineHost.OnNextFrame(() => EngineHost.SendMessage("ZenvirixCMS", method, message));
        }
    }

    public sealed class AndroidJavaClass : AndroidJavaObject
    {
        readonly string className;
        public AndroidJavaClass(string className) { this.className = className; }

        public T GetStatic<T>(string fieldName)
        {
            if (className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity") return (T)(object)new AndroidJavaObject();
            throw new InvalidOperationException("No Java class " + className + "." + fieldName + " here");
        }
    }
}
