// Stand-in for the Photon client namespace ExitGames.Client.Photon, which JSConsole imports; the Photon stand-in (issue 9) replaces this file.
namespace ExitGames.Client.Photon {}
