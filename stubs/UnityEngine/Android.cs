// Stand-in for the Android device behind Unity's AndroidJavaClass / AndroidJavaObject: only the
// calls the scripts make. The host sets the installed packages, the country and the device
// language; started activities are recorded for the host to print.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class AndroidDevice
    {
        public static readonly HashSet<string> installedPackages = new HashSet<string>();
        public static string countryCode = "US";
        public static string deviceLanguage = "en";
        public static Action<AndroidJavaObject> OnStartActivity = i => { };
    }

    public class AndroidJavaObject
    {
        public readonly string className;
        public readonly Dictionary<string, object> extras = new Dictionary<string, object>();
        public string action, type, package;

        /// <summary>
        /// The constructor arguments are ignored here, while Unity's AndroidJavaObject passes them
        /// to the Java constructor; only the class name is kept.
        /// </summary>
        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        public T Call<T>(string methodName, params object[] args) { return (T)Dispatch(methodName, args); }
        public void Call(string methodName, params object[] args) { Dispatch(methodName, args); }

        object Dispatch(string method, object[] args)
        {
            switch (className + "." + method)
            {
                case "android.app.Activity.getPackageManager": return new AndroidJavaObject("android.content.pm.PackageManager");
                case "android.content.pm.PackageManager.getLaunchIntentForPackage":
                    var pkg = (string)args[0];
                    return AndroidDevice.installedPackages.Contains(pkg) ? new AndroidJavaObject("android.content.Intent") { package = pkg } : null;
                case "android.app.Activity.startActivity": AndroidDevice.OnStartActivity((AndroidJavaObject)args[0]); return null;
                case "android.content.Intent.setAction": action = (string)args[0]; return this;
                case "android.content.Intent.setType": type = (string)args[0]; return this;
                case "android.content.Intent.setPackage": package = (string)args[0]; return this;
                case "android.content.Intent.putExtra": extras[(string)args[0]] = args[1]; return this;
            }
            throw new Exception("java.lang.NoSuchMethodError: " + className + "." + method);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }

        public T GetStatic<T>(string fieldName)
        {
            switch (className + "." + fieldName)
            {
                case "com.unity3d.player.UnityPlayer.currentActivity": return (T)(object)new AndroidJavaObject("android.app.Activity");
                case "android.content.Intent.ACTION_SEND": return (T)(object)"android.intent.action.SEND";
                case "android.content.Intent.EXTRA_TEXT": return (T)(object)"android.intent.extra.TEXT";
                case "android.content.Intent.EXTRA_SUBJECT": return (T)(object)"android.intent.extra.SUBJECT";
            }
            throw new Exception("java.lang.NoSuchFieldError: " + className + "." + fieldName);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            switch (className + "." + methodName)
            {
                case "lannolin.countrycode.GetCountryCodeFunction.GetCountryCode": return (T)(object)AndroidDevice.countryCode;
                case "lannolin.countrycode.GetCountryCodeFunction.GetDeviceLanguage": return (T)(object)AndroidDevice.deviceLanguage;
            }
            throw new Exception("java.lang.NoSuchMethodError: " + className + "." + methodName);
        }
    }
}
