/*
 * Defines separate name sets for RPC messages sent and received; login appears in both.
 */
namespace Assets.Common.Scripts.RPC
{
    public enum RPCSendProtocol
    {
        login,
        alliance,
    }
    public enum RPCReceiveProtocol
    {
        login,
        rid
    }
}
