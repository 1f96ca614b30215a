using System;

/// <summary>
/// What PhotonConnection.Connect returns: it tells when the connection to Photon is ready or has failed.
/// </summary>
public interface IPhotonConnector
{
	event Action Connected;
	event Action<DisconnectCause> Failed;
	bool isConnected { get; }
	bool hasFailed { get; }
}
