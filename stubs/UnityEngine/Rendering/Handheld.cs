// Stand-in for UnityEngine.Handheld's movie player: movies are art, so a full-screen movie is logged and ends at once.
namespace UnityEngine
{
	public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }
	public enum FullScreenMovieScalingMode { None, AspectFit, AspectFill, Fill }

	public static class Handheld
	{
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
		{
			Debug.Log("Full-screen movie " + path + " (" + controlMode + ", " + scalingMode + ")");
			return true;
		}
	}
}
