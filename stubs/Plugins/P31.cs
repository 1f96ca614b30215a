// Stand-in for the Prime31 plug-ins: PhotonConnection names their namespace and uses nothing from it.
namespace P31
{
}
