/// <summary>
/// Where a Request is: IDLE until started (the default, so a new request can start), then PENDING,
/// PAUSED, CANCELLED or DONE.
/// </summary>
public enum RequestState
{
	IDLE,
	PENDING,
	PAUSED,
	CANCELLED,
	DONE
}
