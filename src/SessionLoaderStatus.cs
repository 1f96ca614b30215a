/// <summary>
/// Loading is the zero value, so a new SessionSaver reports it until Done or Error.
/// </summary>
public enum SessionLoaderStatus {
	Loading,
	Done,
	Error
}
