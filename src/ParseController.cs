using Parse;

namespace AppIntegration {
	public class ParseController {
		// The rate prompt's switch in the Parse config; where the config does not say, it may show.
		public static bool CanShowRatePopup () {
			bool canShow;
			return !ParseConfig.CurrentConfig.TryGetValue ("canShowRatePopup", out canShow) || canShow;
		}
	}
}
