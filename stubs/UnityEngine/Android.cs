// Stand-in for the Unity engine's Android bridge (UnityEngine.AndroidJavaObject): the JNI calls the
// scripts make reach a stand-in device whose installed-package list is empty unless the host fills it.
using System;
using System.Collections.Generic;

namespace UnityEngine {
    public class AndroidJavaObject {
        /// <summary>The stand-in device's installed package names.</summary>
        public static readonly List<string> installedPackages = new List<string>();

        private readonly object _value;

        protected AndroidJavaObject(object value) {
            _value = value;
        }

        public T GetStatic<T>(string fieldName) {
            if (fieldName != "currentActivity") {
                throw new ArgumentException("No static field " + fieldName);
            }
            return (T)(object)new AndroidJavaObject("Activity");
        }

        public T Get<T>(string fieldName) {
            if (fieldName != "packageName") {
                throw new ArgumentException("No field " + fieldName);
            }
            return (T)_value;
        }

        public T Call<T>(string methodName, params object[] args) {
            switch (methodName) {
                case "getPackageManager":
                    return (T)(object)new AndroidJavaObject("PackageManager");
                case "getInstalledPackages":
                    // The list is copied when asked for, so later changes by the host are not
                    // seen; each item from get answers Get("packageName") with its name, as an
                    // Android PackageInfo does.
                    return (T)(object)new AndroidJavaObject(new List<string>(installedPackages));
                case "size":
                    return (T)(object)((List<string>)_value).Count;
                case "get":
                    return (T)(object)new AndroidJavaObject(((List<string>)_value)[(int)args[0]]);
            }
            throw new ArgumentException("No method " + methodName);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject {
        public AndroidJavaClass(string className) : base(className) {
        }
    }
}
