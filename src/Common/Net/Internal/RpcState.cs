/*
 * RPC connection states, valued zero upward in the listed order, from Closed to Listening.
 */
namespace Common.Net.Internal {
    public enum RpcState {
        Closed,
        Closing,
        Connected,
        Connecting,
        Listening
    }
}
