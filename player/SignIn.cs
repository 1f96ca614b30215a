// The social sign-in's part, which is not rebuilt: the user named on the command line is handed to
// SessionManager as the platform's sign-in would hand it over, or a guest session is started.
using UnityEngine;

namespace Player
{
	public static class SignIn
	{
		public static void Run(Options options)
		{
			if (!string.IsNullOrEmpty(options.server)) Web.baseUrl = options.server.EndsWith("/") ? options.server : options.server + "/";
			if (options.user != null)
				SessionManager.GetSession(new SocialUser(options.user, options.user, string.Empty), SocialPlatform.Facebook);
			else if (options.guest)
			{
				SessionManager.GetGuestSession();
				Debug.Log("[PLAYER] Guest session: " + SessionManager.session.person.name);
			}
		}
	}
}
