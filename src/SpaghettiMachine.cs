/*
 * Builds a flow graph from text, one statement per line: a panel line declares a panel under an
 * id, a var line sets a variable on a panel, and a link line connects a panel's output slot to
 * another panel's input. Lines that are blank or start with # are skipped. Ids are resolved
 * through a dictionary, so a var or link line may only name a panel declared above it. Only after
 * the whole text is read does each master receive HelloMaster, so at that point it sees its panel
 * with its variables and links already set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spaghetti {

	/// <summary>
	/// Loads a flow graph (format in README) into panels and slots and introduces each panel to its master.
	/// </summary>
	public abstract class SpaghettiMachine : MonoBehaviour {

		private List<Panel> panels = new List<Panel>();

		public void LoadFromString(string text) {
			panels = new List<Panel>();
			Dictionary<string, Panel> byId = new Dictionary<string, Panel>();
			string[] lines = text.Split('\n');

			for (int i = 0; i < lines.Length; i++) {
				string line = lines[i].Trim();
				if (line.Length == 0 || line.StartsWith("#"))
					continue;

				// The split stops at four words, so the last word keeps its inner spaces: "var p1
				// title Hello there" gives the value "Hello there", and a master name with spaces
				// stays whole.
				string[] words = line.Split(new char[] { ' ', '\t' }, 4, StringSplitOptions.RemoveEmptyEntries);
				if (words[0] == "panel" && words.Length == 4) {
					GameObject master = GameObject.Find(words[3]);
					if (master == null)
						throw new Exception("Flow graph line " + (i + 1) + ": no GameObject named " + words[3]);
					Panel panel = new Panel(words[2], master);
					// A repeated id points later lines at the new panel, but both panels stay in
					// the list and both masters are greeted.
					byId[words[1]] = panel;
					panels.Add(panel);
				}
				else if (words[0] == "var" && words.Length == 4) {
					FindDeclared(byId, words[1], i).SetVariable(words[2], words[3]);
				}
				else if (words[0] == "link" && words.Length == 4 && words[2] == "->") {
					// The last dot divides the panel from the slot, so "a.b.out" names slot "out"
					// on panel "a.b".
					int dot = words[1].LastIndexOf('.');
					if (dot < 0)
						throw new Exception("Flow graph line " + (i + 1) + ": expected <panel>.<slot>: " + words[1]);
					Panel from = FindDeclared(byId, words[1].Substring(0, dot), i);
					from.GetOutputSlot(words[1].Substring(dot + 1)).Connect(FindDeclared(byId, words[3], i).input);
				}
				else
					throw new Exception("Flow graph line " + (i + 1) + ": cannot read \"" + line + "\"");
			}

			foreach (Panel p in panels)
				p.GetMaster().SendMessage("HelloMaster", p, SendMessageOptions.DontRequireReceiver);
		}

		private static Panel FindDeclared(Dictionary<string, Panel> byId, string id, int line) {
			Panel p;
			if (!byId.TryGetValue(id, out p))
				throw new Exception("Flow graph line " + (line + 1) + ": undeclared panel " + id);
			return p;
		}

		public IEnumerable<Panel> GetPanels() {
			return panels;
		}

		public Panel FindPanelByType(string type) {
			return panels.Find(p => p.type == type);
		}
	}
}
