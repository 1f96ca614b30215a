using System.Collections.Generic;
using UnityEngine;
using Spaghetti;

/// <summary>
/// Spaghetti switch node.
/// Activated when it enters an input gate.
/// </summary>
public class InterfaceSwitch : InterfaceScreen {

	//Default fallback path
	public string defaultSlotName;

	protected List<Slot> outputs { get; private set; }

	protected override void Initialize() {
		outputs = new List<Slot>();
		base.Initialize();
	}

	protected override void Activate() {
		Slot activeOutput = null;
		string defaultSlot = panel.GetVariable("default") as string;

		//Var takes priority
		if (string.IsNullOrEmpty(defaultSlot))
			defaultSlot = defaultSlotName;

		outputs.Clear();
		foreach(Slot s in panel.GetOutputSlots()) {
			if (s.GetConnectedSlots().Length > 0)
				outputs.Add(s);
			
			//Default var
			if (s.GetDataString() == defaultSlot && !string.IsNullOrEmpty(defaultSlot))
				activeOutput = s;
		}

		if (activeOutput != null)
			//Send switch event without deactivating this panel.
			SendSwitchEvent(activeOutput.GetDataString());
		
	}

	protected override void Deactivate() {
		base.Deactivate();
		DeactivateConnected();
	}

	//Deactivate any panels that could still be active to prepare for a switch event.
	private void DeactivateConnected() {
		Slot[] outputs = panel.GetOutputSlots();

		foreach (Slot output in outputs) {
			Slot[] connected = output.GetConnectedSlots();
			foreach (Slot c in connected) {
				c.GetPanel().Deactivate();
			}
		}
	}
}
