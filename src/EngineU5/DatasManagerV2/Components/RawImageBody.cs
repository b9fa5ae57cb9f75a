/*
 * Fills the RawImage's texture from a named texture in the asset bundle at url, the same way
 * ImageBody handles sprites. Awake sets it at once only when the bundle already holds the texture.
 * Otherwise Start yields the request as a coroutine and assigns the texture when it is done.
 * _hasSetImage keeps the work from repeating, and SetImage may be called again from outside once
 * the bundle is loaded.
 */
using System.Collections;
using EngineU5.DatasManagerV2.Core;
using UnityEngine;
using UnityEngine.UI;

namespace EngineU5.DatasManagerV2.Components
{
    [RequireComponent(typeof(RawImage))]
    public class RawImageBody : MonoBehaviour, IImageBody
    {
        public string url;
        public string textureName;

        private bool _hasSetImage;

        private void Awake()
        {
            SetImage();
        }

        public void SetImage()
        {
            if (!Application.isPlaying || _hasSetImage)
            {
                return;
            }

            if (string.IsNullOrEmpty(url) || string.IsNullOrEmpty(textureName))
            {
                _hasSetImage = true;
                return;
            }

            var rawImage = GetComponent<RawImage>();

            // A RawImage that already shows a texture is left as it is and counts as done.
            if (rawImage == null || rawImage.texture != null)
            {
                _hasSetImage = true;
                return;
            }

            var assets = AssetMgr.LoadAssetBundle(url);
            var req = assets.GetAssetAsync<Texture>(textureName);

            if (req.hasAsset)
            {
                rawImage.texture = req.asset;
                _hasSetImage = true;
            }
        }

        private IEnumerator Start()
        {
            if (!Application.isPlaying || _hasSetImage)
            {
                yield break;
            }

            var assets = AssetMgr.LoadAssetBundle(url);
            var req = assets.GetAssetAsync<Texture>(textureName);

            if (!req.hasAsset)
            {
                // Waits only when the texture is not yet present, and a finished request is read
                // right away.
                yield return req;
            }

            // On failure nothing is set and _hasSetImage stays false.
            if (!string.IsNullOrEmpty(req.error))
            {
                Debug.LogError(req.error);
            }
            else
            {
                var rawImage = GetComponent<RawImage>();
                if (rawImage != null)
                {
                    rawImage.texture = req.asset;
                    _hasSetImage = true;
                }
            }
        }
    }
}
