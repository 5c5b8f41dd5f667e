// Stand-in for the StartApp ad service's wrapper: no ad is fetched or shown. loadAd readies one,
// showAd opens the ready one, and the Back press closes an open ad.
namespace StartApp {

	public static class StartAppWrapper {
		public enum BannerType { AUTOMATIC }
		public enum BannerPosition { TOP }

		private static bool adReady;
		public static bool adOpen { get; private set; }
		public static bool bannerShown { get; private set; }

		public static void loadAd() {
			adReady = true;
		}

		public static void showAd() {
			if (adReady) {
				adOpen = true;
				adReady = false;
			}
		}

		public static void addBanner(BannerType type, BannerPosition position) {
			bannerShown = true;
		}

		/// <summary>True when the press closed an open ad, so the game must not act on it.</summary>
		public static bool onBackPressed(string gameObjectName) {
			bool taken = adOpen;
			adOpen = false;
			return taken;
		}
	}
}
