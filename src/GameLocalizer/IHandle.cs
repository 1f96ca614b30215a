/*
 * Reports whether a result is ready, or has failed and with what error.
 */
namespace GameLocalizer
{
	public interface IHandle
	{
		bool isValid { get; }
		bool hasError { get; }
		string error { get; }
	}
}
