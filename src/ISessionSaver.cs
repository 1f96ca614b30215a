/*
 * A session save whose progress is read from status, with onSessionSaved as its event.
 */
using System;

public interface ISessionSaver {
	event Action onSessionSaved;
	SessionLoaderStatus status { get; }
}
