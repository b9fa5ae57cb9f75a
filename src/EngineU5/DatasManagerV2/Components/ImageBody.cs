/*
 * Fills the Image's sprite from a named sprite in the asset bundle at url. Awake tries to set it
 * at once, which succeeds only when the bundle already holds the sprite. Otherwise Start waits on
 * the request as a coroutine and assigns the sprite when it finishes. _hasSetImage stops either
 * path from running again, and SetImage can also be called from outside after a preload.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using EngineU5.DatasManagerV2.Core;

namespace EngineU5.DatasManagerV2.Components
{
    [RequireComponent(typeof(Image))]
    public class ImageBody : MonoBehaviour, IImageBody
    {
        public string url;
        public string spriteName;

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

            // A missing url or sprite name, or an Image that already has a sprite, counts as done,
            // so Start then does nothing.
            if (string.IsNullOrEmpty(url) || string.IsNullOrEmpty(spriteName))
            {
                _hasSetImage = true;
                return;
            }

            var image = GetComponent<Image>();

            if (image == null || image.sprite != null)
            {
                _hasSetImage = true;
                return;
            }

            var assets = AssetMgr.LoadAssetBundle(url);
            var req = assets.GetAssetAsync<Sprite>(spriteName);

            // When the sprite is not loaded yet, this request is dropped, and Start issues its own
            // and waits on it.
            if (req.hasAsset)
            {
                image.sprite = req.asset;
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
            var req = assets.GetAssetAsync<Sprite>(spriteName);

            if (!req.hasAsset)
            {
                // Yielding the request makes Unity run its MoveNext as a nested coroutine until
                // loading ends.
                yield return req;
            }

            // On failure nothing is assigned and _hasSetImage stays false, so a later SetImage
            // call can still try.
            if (!string.IsNullOrEmpty(req.error))
            {
                Debug.LogError(req.error);
            }
            else
            {
                var image = GetComponent<Image>();
                if (image != null)
                {
                    image.sprite = req.asset;
                    _hasSetImage = true;
                }
            }
        }
    }
}
