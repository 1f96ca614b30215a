using System.Collections.Generic;

namespace Spaghetti {

	/// <summary>
	/// A panel's input slot, or an output slot whose data string is the event name it answers.
	/// </summary>
	public class Slot {

		private Panel panel;
		private string data;
		private List<Slot> connected = new List<Slot>();

		internal Slot(Panel panel, string data) {
			this.panel = panel;
			this.data = data;
		}

		public Panel GetPanel() {
			return panel;
		}

		public string GetDataString() {
			return data;
		}

		internal void Connect(Slot other) {
			connected.Add(other);
		}

		public Slot[] GetConnectedSlots() {
			return connected.ToArray();
		}

		public Slot GetConnectedSlot() {
			return connected.Count > 0 ? connected[0] : null;
		}

		public Panel GetConnectedPanel() {
			return connected.Count > 0 ? connected[0].GetPanel() : null;
		}

		/// <summary>
		/// Activates the panels linked to this slot (callers register the screens themselves).
		/// </summary>
		public void ActivateConnected() {
			foreach (Slot s in connected)
				s.GetPanel().Activate();
		}
	}
}
