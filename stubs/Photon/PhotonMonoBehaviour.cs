// Stand-in for PUN's Photon.MonoBehaviour: a MonoBehaviour with its PhotonView at hand.
namespace Photon
{
	public class MonoBehaviour : UnityEngine.MonoBehaviour
	{
		public PhotonView photonView { get { return PhotonView.Get(this); } }
	}
}
