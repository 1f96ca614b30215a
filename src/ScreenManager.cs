using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Spaghetti;

public class ScreenManager : SpaghettiMachine {

	public TextAsset interfaceDefinition;

	public IEnumerable panels { get { return allpanels; } }
	private List<Panel> allpanels = new List<Panel>();

	public List<InterfaceScreen> currentScreens = new List<InterfaceScreen>();
	private List<ISpaghettiStateManager> stateManagers = new List<ISpaghettiStateManager>();
	private List<InterfaceScreen> del = new List<InterfaceScreen>();

	private IEnumerator Start() {
		LoadFromString(interfaceDefinition.text);

		Slot start = FindPanelByType("Start").GetSlot(0);
		allpanels = new List<Panel>(GetPanels());

		Activate(start.GetConnectedSlot().GetPanel().GetMaster().GetComponent<InterfaceScreen>());
		start.ActivateConnected();
		yield break;
	}

	/// <summary>
	/// Checks whether an event can be activated for a given screen.
	/// </summary>
	/// <returns><c>true</c>, if active, <c>false</c> otherwise.</returns>
	/// <param name="screen">Screen.</param>
	/// <param name="eventName">Event name.</param>
	public bool CanSendEvent(InterfaceScreen screen, string eventName) {
		if (screen.panel.IsActive()) {
			Slot[] outputs = screen.panel.GetOutputSlots();
			foreach (Slot s in outputs) {
				if (s.GetDataString() == eventName)
					return true;
			}
		}
		return false;
	}

	public void SendEvent(InterfaceScreen caller, string eventName) {
		if (caller.panel.IsActive()) {
			Slot[] outputs = caller.panel.GetOutputSlots();
			foreach (Slot s in outputs) {
				if (s.GetDataString() == eventName) {
					caller.panel.Deactivate();
					s.ActivateConnected();
				}
			}
		}
	}

	/// <summary>
	/// Jump the flow to a named screen.
	/// Use for debugging.
	/// </summary>
	public void JumpToScreen(string screenName) {
		GameObject obj = GameObject.Find(screenName);

		if (obj == null) {
			Debug.LogError("GameObject does not exist: " + screenName);
			throw new NullReferenceException();
		}

		InterfaceScreen screen = obj.GetComponent<InterfaceScreen>();

		if (screen == null) {
			Debug.LogError("Screen does not exist: " + screenName);
			throw new NullReferenceException();
		}

		JumpToScreen(screen);
	}

	public void JumpToScreen(InterfaceScreen screen) {
		if (screen.panel.IsActive())
			return;

		//deactivate all current screens
		del.Clear();
		foreach (InterfaceScreen s in currentScreens) {
			s.panel.Deactivate();
			del.Add(s);
		}
		foreach (InterfaceScreen x in del)
			currentScreens.Remove(x);

		//activate the target panel
		screen.panel.Activate();
		Activate(screen);
	}

	/// <summary>
	/// Notify all state managers that a screen has activated.
	/// </summary>
	/// <param name="screen">Screen.</param>
	public void Activate(InterfaceScreen screen) {
		currentScreens.Add(screen);
		foreach (ISpaghettiStateManager m in stateManagers)
			m.UpdateState(currentScreens);
	}

	/// <summary>
	/// Removes a deactivated screen from the current screens.
	/// </summary>
	/// <param name="screen">Screen.</param>
	public void Deactivate(InterfaceScreen screen) {
		currentScreens.Remove(screen);
	}

	/// <summary>
	/// Register a state manager to receive callbacks through UpdateState.
	/// </summary>
	/// <param name="manager">Manager.</param>
	public void Subscribe(ISpaghettiStateManager manager) {
		stateManagers.Add(manager);
	}

	/// <summary>
	/// Unsubscribe the specified state manager.
	/// </summary>
	/// <param name="manager">Manager.</param>
	public void Unsubscribe(ISpaghettiStateManager manager) {
		stateManagers.Remove(manager);
	}

	/// <summary>
	/// Determines whether any of the specified screens are active.
	/// </summary>
	/// <returns><c>true</c> if any specified screen is active, <c>false</c> otherwise.</returns>
	/// <param name="list">List of screens.</param>
	public bool AreAnyActive(List<InterfaceScreen> list) {
		foreach (InterfaceScreen n in currentScreens) {
			if (list.Contains(n))
				return true;
		}
		return false;
	}

	/// <summary>
	/// Determines whether any of the specified screen object names are active.
	/// </summary>
	/// <returns><c>true</c> if any specified name is active, <c>false</c> otherwise.</returns>
	/// <param name="list">List of names.</param>
	public bool AreAnyActive(List<string> list) {
		foreach (InterfaceScreen n in currentScreens) {
			if (n != null && list.Contains(n.name))
				return true;
		}
		return false;
	}
	
	/// <summary>
	/// Parent screen for popup screens, such as contextual or settings screens.
	/// </summary>
	/// <returns>The most recently activated screen.</returns>
	public InterfaceScreen GetCurrentMultiPhaseScreen() {
		return currentScreens[currentScreens.Count - 1];
	}
}
