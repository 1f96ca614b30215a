/// <summary>
/// Whether this client owns a networked object (and drives it) or only shows it.
/// </summary>
public enum OwnerState
{
	Owner,
	Remote
}
