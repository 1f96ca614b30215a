// Stand-in for the PlayMaker plug-in: PhotonConnection names its namespace and uses nothing from it.
namespace HutongGames.PlayMaker
{
}
