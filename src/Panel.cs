using System.Collections.Generic;
using UnityEngine;

namespace Spaghetti {

	/// <summary>
	/// A flow graph node: a type, a master GameObject, one input slot, named output slots and variables.
	/// </summary>
	public class Panel {

		internal readonly string type;
		internal readonly Slot input;

		private GameObject master;
		private bool active;
		private List<Slot> outputs = new List<Slot>();
		private Dictionary<string, object> variables = new Dictionary<string, object>();

		internal Panel(string type, GameObject master) {
			this.type = type;
			this.master = master;
			input = new Slot(this, null);
		}

		public GameObject GetMaster() {
			return master;
		}

		public bool IsActive() {
			return active;
		}

		public void Activate() {
			if (active)
				return;
			active = true;
			master.SendMessage("OnPanelActivated", this, SendMessageOptions.DontRequireReceiver);
		}

		public void Deactivate() {
			if (!active)
				return;
			active = false;
			master.SendMessage("OnPanelDeactivated", this, SendMessageOptions.DontRequireReceiver);
		}

		public Slot GetSlot(int index) {
			return outputs[index];
		}

		public Slot[] GetOutputSlots() {
			return outputs.ToArray();
		}

		/// <summary>
		/// The output slot with this name, made on first use.
		/// </summary>
		internal Slot GetOutputSlot(string name) {
			Slot s = outputs.Find(o => o.GetDataString() == name);
			if (s == null) {
				s = new Slot(this, name);
				outputs.Add(s);
			}
			return s;
		}

		public object GetVariable(string name) {
			object value;
			variables.TryGetValue(name, out value);
			return value;
		}

		public void SetVariable(string name, object value) {
			variables[name] = value;
		}
	}
}
