// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api): an ad request; this service fills every request.
namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		private AdRequest()
		{
		}

		public class Builder
		{
			public AdRequest Build()
			{
				return new AdRequest();
			}
		}
	}
}
