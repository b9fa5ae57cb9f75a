// Stand-in for the studio's native share call (Engine.Extensions.NativeShare: the device's share sheet): there is no
// device here, so the shared text is printed. Only the member the game calls (PopularizeSystemPanel).
using UnityEngine;

namespace Engine.Extensions
{
    public static class NativeShare
    {
        public static void Share(string text)
        {
            Debug.Log("[NativeShare] " + text);
        }
    }
}
