namespace Facebook.Unity
{
	public delegate void HideUnityDelegate(bool isUnityShown);
}
