/*
 * Base for components that subscribe in Awake to the SpaghettiRoot ScreenManager, which calls
 * UpdateState whenever it activates a screen.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class SpaghettiStateManager : MonoBehaviour, ISpaghettiStateManager {
	protected ScreenManager screenManager;

	protected void Awake() {
		screenManager = Hierarchy.GetComponentWithTag<ScreenManager>("SpaghettiRoot");
		screenManager.Subscribe(this);
	}

	public abstract void UpdateState(List<InterfaceScreen> activeScreens);
}
