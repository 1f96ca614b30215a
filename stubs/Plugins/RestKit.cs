// Stand-in for the RestKit plug-in: MultiplayerResults names its namespace and uses nothing from it.
namespace RestKit
{
}
