/// <summary>
/// Three values, Completed, Skipped and Failed, for how an ad ended.
/// </summary>
public enum AdStatus {
	Completed,
	Skipped,
	Failed
}
