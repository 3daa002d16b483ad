namespace UnityUtilities.Models
{
	/// <summary>
	/// Ad type.
	/// </summary>
	public enum AdType
	{
		/// <summary>
		/// Banner is 0; order fixes each type's value.
		/// </summary>
		Banner,
		Fullscreen,
		Video,
		Custom
	}

	/// <summary>
	/// Ad provider.
	/// </summary>
	public enum AdProviderName
	{
		PubCenter,
		Admob,
		Facebook,
		Vungle,
		Unity
	}
}
