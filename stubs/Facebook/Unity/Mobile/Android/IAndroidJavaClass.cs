// The Facebook SDK for Unity's own file, as it came in the game's tree (src/Facebook/Unity).
using Facebook.Unity;

namespace Facebook.Unity.Mobile.Android
{
	internal interface IAndroidJavaClass
	{
		T CallStatic<T>(string methodName);

		void CallStatic(string methodName, params object[] args);
	}
}
