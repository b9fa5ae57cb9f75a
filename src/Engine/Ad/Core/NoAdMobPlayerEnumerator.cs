/*
 * Enumerator for when no ad can be shown. MoveNext returns false on the first call, so a coroutine
 * waiting on it continues without delay. Success, RewardAmount and RewardType report false, zero
 * and null.
 */
namespace Engine.Ad.Core
{
    public class NoAdMobPlayerEnumerator : IAdPlayerEnumerator
    {
        /// <summary>
        /// Holds no state, so this one shared instance is handed out by EmptyAdapter, AdMobAdapter
        /// and UnityAdsAdapter alike.
        /// </summary>
        public static NoAdMobPlayerEnumerator Instance = new NoAdMobPlayerEnumerator();

        public NoAdMobPlayerEnumerator()
        {
        }

        public bool Success
        {
            get { return false; }
        }

        public double RewardAmount
        {
            get { return 0; }
        }

        public string RewardType
        {
            get
            {
                return null;
            }
        }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return false;
        }

        public void Reset()
        {
        }
    }
}
