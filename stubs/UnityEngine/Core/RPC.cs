// Stand-in for the engine's RPC attribute, which marks the methods that Photon may call by name.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Method)]
	public sealed class RPC : Attribute {}
}
