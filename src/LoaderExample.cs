/*
 * Scene component for the loader test. Start sets up LoaderManager with a base address delegate
 * and initializes DatasManager, then subscribes to load events, which are logged as JSON. Its
 * public methods start coroutines through CoroutineV2, remove one stored entry by key, or switch
 * to the Loader_Test2 scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Engine.Loader;
using Engine.Datas;

public class LoaderExample : MonoBehaviour
{
    private AssetBundle[] bundle;
    public RawImage img_b = null;
    public RawImage img_g = null;
    public RawImage img_h = null;
    public RawImage img_m = null;
    public RawImage img_n = null;
    public RawImage img_s = null;

	// Use this for initialization
	void Start ()
    {
        LoaderManager.Initialize(() => { return "http://s1.test.example:8080/USB/"; });
        DatasManager.Initialize();

        // The callback is held by the static LoadEvent class, not by this component, so it stays
        // registered across the scene change below.
        LoadEvent.AddCallback(OnLoadEvent);
	}

    public void LoadGameSetting()
    {
        CoroutineV2.StartCoroutine(OnLoadGameSetting());
    }

    IEnumerator OnLoadGameSetting()
    {
        // The coroutine ends on its first step, so LoadGameSetting has no effect beyond starting
        // it.
        yield break;
    }
    
    public void LoadTextureVer1()
    {
        CoroutineV2.StartCoroutine(OnLoadTextureVer1());
    }
    IEnumerator OnLoadTextureVer1()
    {
        yield break;
    }

    public void LoadTextureVer2()
    {
        CoroutineV2.StartCoroutine(OnLoadTextureVer2());
    }
    IEnumerator OnLoadTextureVer2()
    {
        yield break;
    }
    public void LoadText()
    {
        CoroutineV2.StartCoroutine(OnLoadText());
    }

    IEnumerator OnLoadText()
    {
        yield break;
    }

    /// <summary>
    /// 偵測檔案載入事件
    /// </summary>
    public void OnLoadEvent(LoadEvent evt)
    {
        // The whole event is logged after being turned into JSON, using the JsonName keys on its
        // properties.
        DebugEx.Log(Json.Parse(evt));
    }

    public void LoadAssetBundle()
    {
        CoroutineV2.StartCoroutine(OnLoadAssetBundle());
    }

    IEnumerator OnLoadAssetBundle()
    {
        yield break;
    }

    /// <summary>
    /// 釋放 Texture
    /// </summary>
    public void DestoryTexture()
    {
        // Removes the storage entry with this key through DatasManager.
        DatasManager.RemoveStorage("c0m_003");
        
    }

    public void DestoryAssetBundle()
    {
    }

    /// <summary>
    /// 換到下個場景以驗證LoadObject是否能正確保留
    /// </summary>
    public void ChangeScene()
    {
        // The scene is loaded by name and must be in the build settings.
        Application.LoadLevel("Loader_Test2");
    }
}
