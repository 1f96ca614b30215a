/*
 * Receives the list of active interface screens on each state update.
 */
using System.Collections.Generic;

public interface ISpaghettiStateManager {
	void UpdateState(List<InterfaceScreen> activeScreens);
}
