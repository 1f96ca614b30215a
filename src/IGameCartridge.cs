/*
 * Declares what a pluggable game must provide: descriptive text, a GameOver flag, lifecycle calls
 * from Load and StartGame through StopGame and Eject, separate update steps for host and clients,
 * and player spawning by pose or by index.
 */
using UnityEngine;

/// <summary>
/// Games are separate entities from the the base game(s)
/// They go into a game cartridge.
/// A game cartridge has a Play method
/// It takes control of the transform of the Citizen
/// And maintains control until the transform is appropriately Restored
/// 
/// Use game cartridge swaps within the game itself
/// </summary>
public interface IGameCartridge
{
	string				Name						{ get; }
	string				Objective					{ get; }
	string				Description					{ get; }
	string				ScoreDescription			{ get; }
	bool				GameOver					{ get; }

    void				Load						();
	void				StartGame					();
	/// <summary>
	/// The host and clients each have their own update member, so an implementation can keep work
	/// it runs only on the master client apart.
	/// </summary>
	void				UpdateClient				();
	void				UpdateMasterClient			();
	void				StopGame					();
	
	void				Eject						();
	// map implementation can call this on all clients:
    void				SpawnPlayer					(Vector3 position, Quaternion rotation);
	// or this:
	void				SpawnPlayer					(int spawnIndex);
	Transform			GetLocalSpawnTransform		();
	// maps implementation only needs this if SpawnPlayer(position, rotation) was called
	void				DestroyPlayer				();
}
