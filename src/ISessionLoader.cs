/*
 * Reports a session load's status and passes the loaded Session through onSessionLoaded.
 */
using System;

public interface ISessionLoader {
	event Action<Session> onSessionLoaded;
	SessionLoaderStatus status { get; }
	Session session { get; }
}
