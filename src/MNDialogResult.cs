
/// <summary>
/// The answer a popup reports through OnComplete.
/// </summary>
public enum MNDialogResult {
	YES,
	NO
}
