/*
 * Drives the mission's screen graph. Start builds the panel graph from the interfaceDefinition
 * text. Screens move through the graph by named events: an event that matches an output slot's
 * data activates whatever that slot connects to. currentScreens records the live screens; each
 * Activate pushes the full list to every subscribed state manager, while the Deactivate overloads
 * remove entries without notifying anyone. Init must run before any screen activates, so that each
 * mission screen has its shared dependencies.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using API = GA.API;

public class RepairISSTSM : Spaghetti.SpaghettiMachine {

	public TextAsset interfaceDefinition;
	
#pragma warning disable 0649
	[SerializeField] private GameObject rootPanelGameObject;
#pragma warning restore 0649

    public List<InterfaceScreen> currentScreens = new List<InterfaceScreen>();
    private List<ISpaghettiStateManager> stateManagers = new List<ISpaghettiStateManager>();
    private List<Spaghetti.Panel> allpanels = new List<Spaghetti.Panel>();
    private List<InterfaceScreen> del = new List<InterfaceScreen>();

    public IEnumerable panels
    {
        get
        {
            return allpanels;
        }
    }

    private void Start()
    {
        LoadFromString(interfaceDefinition.text);
        // The panel list is copied once after loading, so panels exposes the graph as it stood at
        // Start.
        allpanels = new List<Spaghetti.Panel>(GetPanels());
    }

    public void Init(Oxygen oxygen, AstronautInputController controls, CharacterStateManager characterStateManager, System.Action onOxygenDepleted)
    {
        // Only BaseMissionInterfaceScreen components under rootPanelGameObject receive the
        // dependencies; other InterfaceScreen types are left as they are.
        var screens = rootPanelGameObject.GetComponentsInChildren<BaseMissionInterfaceScreen>();
        foreach (var screen in screens)
        {
            screen.InitVars(oxygen, controls, characterStateManager, onOxygenDepleted);
        }
    }

    public void Restart()
    {
        // The first slot of the "Start" panel leads to the opening screen, which is recorded in
        // currentScreens before its connection is activated.
        var start = FindPanelByType("Start").GetSlot(0);
        Activate(start.GetConnectedPanel().GetMaster().GetComponent<InterfaceScreen>());
        start.ActivateConnected();

    }

    public bool CanSendEvent(InterfaceScreen screen, string eventName)
    {
        // Applies the same match test as SendEvent without acting on it; an inactive panel matches
        // no event.
        if (screen.panel.IsActive())
        {
            var slots = screen.panel.GetOutputSlots();
            foreach (var slot in slots)
            {
                if (slot.GetDataString() == eventName)
                {
                    return true;
                }
            }
        }
        return false;
    }

    public void SendEvent(InterfaceScreen caller, string eventName)
    {
        if (caller.panel.IsActive())
        {
            var slots = caller.panel.GetOutputSlots();
            foreach (var slot in slots)
            {
                // Every matching slot fires, so two slots with the same data string activate both
                // targets, and the caller's panel is deactivated before each one.
                if (slot.GetDataString() == eventName)
                {
                    caller.panel.Deactivate();
                    slot.ActivateConnected();
                }
            }
        }
    }

    public void JumpToScreen(InterfaceScreen screen)
    {
        // Every screen under this object's parent is cleared first, so no earlier screen stays
        // active alongside the target.
        Deactivate();

        screen.panel.Activate();

        Activate(screen);
    }

    public void Activate(InterfaceScreen screen)
    {
        // List.Add does not check for duplicates, so activating a screen twice lists it twice, and
        // a single Remove drops only one entry.
        currentScreens.Add(screen);
        foreach (var manager in stateManagers)
        {
            manager.UpdateState(currentScreens);
        }
    }

    public void Deactivate()
    {
        del.Clear();
        // Every InterfaceScreen under the parent is removed from currentScreens, whether or not it
        // is listed; screens without a panel are skipped only for panel deactivation.
        var screens = transform.parent.GetComponentsInChildren<InterfaceScreen>();

        foreach (var screen in screens)
        {
            if (screen.panel != null)
            {
                screen.panel.Deactivate();
            }
            del.Add(screen);
        }

        foreach (var screen in del)
        {
            currentScreens.Remove(screen);
        }

        return;
    }

    public void Deactivate(InterfaceScreen screen)
    {
        currentScreens.Remove(screen);
    }

    public void Subscribe(ISpaghettiStateManager manager)
    {
        Debug.Log("SIBSCRIBE");
        stateManagers.Add(manager);
    }

    public void Unsubscribe(ISpaghettiStateManager manager)
    {
        Debug.Log("IUNSINCRIBE");
        stateManagers.Remove(manager);
    }

    public bool AreAnyActive(List<InterfaceScreen> list)
    {
        foreach (var screen in currentScreens)
        {
            if (list.Contains(screen))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Matches by GameObject name rather than by reference.
    /// </summary>
    public bool AreAnyActive(List<string> list)
    {
        foreach (var screen in currentScreens)
        {
            if (list.Contains(screen.name))
            {
                return true;
            }
        }
        return false;
    }
}
