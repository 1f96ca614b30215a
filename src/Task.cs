/// <summary>
/// The steps a BaseMultiplayerObject runs each frame, chosen by its OwnerState.
/// </summary>
public enum Task
{
	ProcessInput,
	SendInputData,
	ProcessLogic,
	SendObjectData,
	ApplySmoothing
}
