namespace Facebook.Unity
{
	public delegate void InitDelegate();
}
