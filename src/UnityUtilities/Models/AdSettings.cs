using System.Collections.Generic;

namespace UnityUtilities.Models
{
	/// <summary>
	/// Ad settings: the providers by name, with their unit ids.
	/// </summary>
	public class AdSettings
	{
		public bool AutoRefreshBanner { get; set; }
		public string HomeAdUrl { get; set; }
		public Dictionary<AdProviderName, AdProvider> Providers { get; set; }

		public AdProvider this[AdProviderName name]
		{
			get { return Providers[name]; }
		}
	}

	/// <summary>
	/// Ad provider: a kind of ad is supported when the provider has a unit id for it.
	/// </summary>
	public class AdProvider
	{
		public AdProviderName Name { get; set; }
		public string BannerUnitId { get; set; }
		public string FullscreenUnitId { get; set; }

		public bool SupportAdType(AdType type)
		{
			switch (type)
			{
				case AdType.Banner:
					return !string.IsNullOrEmpty(BannerUnitId);
				case AdType.Fullscreen:
					return !string.IsNullOrEmpty(FullscreenUnitId);
				default:
					return false;
			}
		}
	}
}
