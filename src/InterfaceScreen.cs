using System;
using UnityEngine;
using Spaghetti;

public abstract class InterfaceScreen : MonoBehaviour {

	protected virtual void Awake() {
		enabled = false;
	}

	private ScreenManager manager;

	public Panel panel { get; private set; }
	protected string mostRecentEvent { get; private set; }

	public bool isActive {
		get { return panel != null && panel.IsActive(); }
	}

	public void HelloMaster(Panel panel) {
		manager = Hierarchy.GetComponentWithTag<ScreenManager>("SpaghettiRoot");
		this.panel = panel;
		Initialize();
	}
	
	public void OnPanelActivated(Panel panel) {
		Activate();
	}
	
	public void OnPanelDeactivated(Panel panel) {
		Deactivate();
	}

	/// <summary>
	/// Called when the object is added to the group of objects.
	/// </summary>
	protected virtual void Initialize() {}
	/// <summary>
	/// Called whenever the panel is activated, just after the object is enabled. 
	/// Activates this object. 
	/// To arbitrarily end an event, simply disable your object manually.
	/// </summary>
	protected virtual void Activate() { enabled = true; }
	/// <summary>
	/// Called whenever the panel is deactivated, just before the object is disabled.
	/// </summary>
	protected virtual void Deactivate() { enabled = false; }

	/// <summary>
	/// Send a specified event signal.
	/// </summary>
	/// <param name="variables">Named variables.</param>
	public void SendEvent(string eventName, params NamedValue[] variables) {
		SendEvent(eventName, true, variables);
	}

	/// <summary>
	/// Sends the event.
	/// </summary>
	/// <param name="eventName">Event name.</param>
	/// <param name="deactivateThis">If set to <c>true</c> deactivate this.</param>
	/// <param name="variables">Variables.</param>
	public void SendEvent(string eventName, bool deactivateThis, params NamedValue[] variables) {
		try {
			if (!panel.IsActive()) { return; }
		}
		catch {
			Debug.LogError(name + " Panel missing!");
			return;
		}
		
		mostRecentEvent = eventName;
		if (deactivateThis) {
			panel.Deactivate();
			manager.Deactivate(this);
		}
		
		HandleEvent(eventName, false, variables);
	}

	/// <summary>
	/// Sends the switch event.
	/// </summary>
	/// <param name="eventName">The name of the switch to toggle on.</param>
	/// <param name="variables">Variables.</param>
	public void SendSwitchEvent(string eventName, params NamedValue[] variables) {
		if (!panel.IsActive()) { return; }
		
		mostRecentEvent = eventName;
		HandleEvent(eventName, true, variables);
	}

	/// <summary>
	/// Handles the event.
	/// </summary>
	/// <param name="eventName">Event name.</param>
	/// <param name="deactivateOther">Set to <c>true</c> to deactivate unused panels. Used by switches only.</param>
	/// <param name="variables">Variables.</param>
	private void HandleEvent(string eventName, bool deactivateOther, params NamedValue[] variables) {
		Slot activeOutput = null;
		Slot[] outputs = panel.GetOutputSlots();
		foreach(Slot output in outputs) {
			string dataString = output.GetDataString();
			
			if (dataString == eventName)
				activeOutput = output;
			else if (deactivateOther) {
				//Deactivate side branches
				Slot[] connected = output.GetConnectedSlots();
				foreach(Slot c in connected) {
					manager.Deactivate(c.GetPanel().GetMaster().GetComponent<InterfaceScreen>());
					c.GetPanel().Deactivate();
				}
			}
		}

		if (activeOutput != null)
			ActivateSlot(activeOutput, variables);
		else
			throw new Exception("Could not find outgoing link with name: " + eventName);
	}

	private void ActivateSlot(Slot s, params NamedValue[] variables) {
		Slot[] connections = s.GetConnectedSlots();
		foreach(Slot connection in connections) {
			Panel targetPanel = connection.GetPanel();
			
			if (variables != null)
				foreach(NamedValue variable in variables)
					targetPanel.SetVariable(variable.name, variable.value);
			
			manager.Activate(targetPanel.GetMaster().GetComponent<InterfaceScreen>());
			targetPanel.Activate();
		}

	}

	/// <summary>
	/// End this event.
	/// </summary>
	public virtual void Skip() {
		SendEvent("Next");
	}
}
