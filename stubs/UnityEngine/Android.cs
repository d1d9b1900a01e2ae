// Stand-in for the Unity engine (UnityEngine.AndroidJavaClass/AndroidJavaObject): there is no Android here, so they throw as Unity does off an Android player.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        protected static Exception NotAndroid() => new Exception("AndroidJavaObject is only available on Android");
        public AndroidJavaObject(string className, params object[] args) { throw NotAndroid(); }
        protected AndroidJavaObject() { }
        public T Call<T>(string methodName, params object[] args) { throw NotAndroid(); }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { throw new Exception("AndroidJavaClass is only available on Android"); }
        public T GetStatic<T>(string fieldName) { throw NotAndroid(); }
        public T CallStatic<T>(string methodName, params object[] args) { throw NotAndroid(); }
    }
}
