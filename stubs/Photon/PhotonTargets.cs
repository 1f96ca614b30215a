// Stand-in for PUN's PhotonTargets: who receives an RPC.
public enum PhotonTargets { All, Others, MasterClient, AllBuffered }
