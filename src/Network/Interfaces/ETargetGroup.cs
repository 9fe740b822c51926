namespace Network.Interfaces
{
    public enum ETargetGroup
    {
        /// <summary>
        /// RaiseEvent casts this to Photon's ReceiverGroup by value, so Others must stay 0.
        /// </summary>
        Others
    }
}
