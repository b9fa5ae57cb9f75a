/*
 * Describes one slot machine by its ID and loads its assets. Each asset location is built from ID:
 * logo, logo name, load background, source prefab and bone texture folder. Version numbers come
 * from the CSSettingsV3.Slotset row for that ID. Each loader checks its cached field first,
 * requests only when the field is empty, and stores the result from a DatasManager callback.
 * Derived classes fill _loadList in InitLoadingList, which the constructor calls. LoadAllRes runs
 * those routines in order and reports progress, and CreateInstance builds the derived class by
 * reflection from the ID.
 */
using System;
using System.Collections.Generic;
using Common.Settings;
using Engine.Datas;
using Engine.GameDatas;
using Common.Data;
using UnityEngine;
using System.Collections;

/// <summary>
/// Slot機台母函數
/// </summary>
public abstract class BaseSetting
{
    /// <summary>
    /// Clips keyed by sound type. The field stays null until LoadMusic creates it.
    /// </summary>
    public Dictionary<SlotDefaultSound, AudioClip> SourceAudio;

    /// <summary>
    /// Routine factories that LoadAllRes runs in list order. InitLoadingList creates the list
    /// empty.
    /// </summary>
    protected List<Func<IEnumerator>> _loadList;
    /// <summary>
    /// 機台初始化
    /// </summary>
    public BaseSetting()
    {


        // Called from the base constructor, so an override runs before the derived constructor's
        // body. It can rely only on the derived class's field initializers.
        InitLoadingList();
    }

    /// <summary>
    /// 機台 ID
    /// </summary>
    public virtual int ID
    {
        get
        {
            // Every machine class must override ID. All the paths, names and Slotset lookups below
            // read it, so without an override each of them throws here.
            throw new NotSupportedException("機台ID必須被override");
        }
    }

    /// <summary>
    /// 在測試主機送server，如果 ID 和 server 不同就為0 (可以override 此屬性)
    /// </summary>
    public virtual int TestSendServerID
    {
        get { return 0; }
    }

    /// <summary>
    /// 送到Server 的 id(ID 和 Server 的 id可能不一樣)
    /// </summary>
    public int SendServerID
    {

        // A nonzero TestSendServerID wins; with the default 0 the machine's own ID is sent. For
        // example, ID 12 with TestSendServerID 30 sends 30.
        get { return TestSendServerID != 0 ? TestSendServerID : ID; }
    }

    /// <summary>
    /// IsPortrait ( 判斷是否是直式)
    /// </summary>
    public bool IsPortrait
    {
        get
        {
            return CSSettingsV3.Slotset[ID].Portrait;
        }
    }


    /// <summary>
    /// Is3D
    /// </summary>
    public virtual bool Is3D
    {
        get { return false; }
    }



    /// <summary>
    /// 機台 LOGO 貼圖路徑
    /// </summary>
    public string LogoPath
    {
        // For ID 12 this gives images/Slot/Logo/SlotLogo_12. The bundle path and the asset name
        // share LogoName.
        get { return string.Format("{0}{1}", "images/Slot/Logo/", LogoName); }
    }

    /// <summary>
    /// 機台 LOGO 貼圖名稱
    /// </summary>
    public string LogoName
    {
        get { return string.Format("SlotLogo_{0}", ID); }
    }

    /// <summary>
    /// 機台 LOGO 文字貼圖路徑
    /// </summary>
    public string LogoNamePath
    {
        get { return string.Format("{0}{1}", "images/Slot/Logo/Name/", LogoName_Name); }
    }

    /// <summary>
    /// 機台 LOGO 文字貼圖名稱
    /// </summary>
    public string LogoName_Name
    {
        get { return string.Format("SlotLogoName_{0}", ID); }
    }

    /// <summary>
    /// 機台 讀取BGΤ貼圖路徑
    /// </summary>
    public string LoadBgPath
    {
        get { return string.Format("{0}{1}", "images/Slot/LoadBG/", LoadBgName); }
    }

    /// <summary>
    /// 機台 讀取BG貼圖名稱
    /// </summary>
    public string LoadBgName
    {
        get { return string.Format("SlotLoadBg_{0}", ID); }
    }
    /// <summary>
    /// 是否有機台 LOGO
    /// </summary>
    public virtual bool IsHaveLogo
    {
        get
        {
            return true;
        }
    }

    /// <summary>
    /// 是否有機台LOGO文字
    /// </summary>
    public virtual bool IsHaveLanguageLogoName
    {
        get { return true; }
    }

    /// <summary>
    /// 所屬線上貼圖
    /// </summary>
    public virtual string[] BoneBodys
    {
        // Null by default, so LoadPSD loads nothing unless a machine lists names here.
        get { return null; }
    }


    /// <summary>
    /// 機台Bone骨架路徑
    /// </summary>
    public virtual string BoneBodyPath
    {
        get
        {
            // Folder prefix that LoadPSD joins with each BoneBodys entry, for example
            // textures/Slot/Slot_12/ for ID 12.
            return string.Format("textures/Slot/Slot_{0}/", ID);
        }
    }


    /// <summary>
    /// 機台 source 路徑
    /// </summary>
    public string SlotSourcePath
    {
        get
        {
            return string.Format("{0}{1}", "prefabs/Slot/BundleSource/", SlotSourceName);
        }
    }
    /// <summary>
    /// 機台 source 名稱
    /// </summary>
    public string SlotSourceName
    {
        get { return string.Format("SlotBundleSource_{0}", ID); }
    }

    /// <summary>
    /// Logo的Texture
    /// </summary>
    public Texture LogoTexture { get; protected set; }

    /// <summary>
    /// LOGO文字的Texture
    /// </summary>
    public Texture LogoNameTexture { get; protected set; }

    /// <summary>
    /// Load背景的Texture
    /// </summary>
    public Texture LoadBGTexture { get; protected set; }

    /// <summary>
    /// Source Slot
    /// </summary>
    public GameObject SourceSlot { get; protected set; }

    /// <summary>
    /// 初始化讀取清單
    /// </summary>
    protected virtual void InitLoadingList() { _loadList = new List<Func<IEnumerator>>(); }



    /// <summary>
    /// 取得資源
    /// </summary>
    /// <param name="sourceName"></param>
    /// <returns></returns>
    protected GameObject GetSource(string sourceName)
    {
        // Returns the child found under the loaded source prefab only when that child has children
        // of its own. An unloaded source, an unknown name or a childless match all give null.
        if (SourceSlot != null) {
            Transform tarObj = SourceSlot.transform.Find(sourceName);
            if (tarObj != null && tarObj.childCount > 0) {
                return tarObj.gameObject;
            }
        }
        return null;
    }
    /// <summary>
    /// 讀取Logo Box
    /// </summary>
    /// <returns></returns>
    public virtual IEnumerator LoadLogo()
    {
        // The logo and logo-name textures are fetched separately, each only while its field is
        // still null, so repeated calls skip what is already loaded. Both use the Slotset LogoVer.
        if (IsHaveLogo && LogoTexture == null) {
            var request = new BundleDataRequest(LogoPath, CSSettingsV3.Slotset[ID].LogoVer, LogoName);
            request.StorageType = StorageType.Not;

            yield return DatasManager.Load(request, () => {
                LogoTexture = (Texture)request.MainData;
            }).Single().Start();
        }

        if (IsHaveLanguageLogoName && LogoNameTexture == null) {
            // Both the path and the asset name go through LanguageMethod.GetImgPath, which picks
            // the language-specific image.
            var request = new BundleDataRequest(LanguageMethod.GetImgPath(LogoNamePath), CSSettingsV3.Slotset[ID].LogoVer, LanguageMethod.GetImgPath(LogoName_Name));
            request.StorageType = StorageType.Not;

            yield return DatasManager.Load(request, () => {
                LogoNameTexture = (Texture)request.MainData;
            }).Single().Start();
        }

    }

    /// <summary>
    /// 讀取Load畫面
    /// </summary>
    /// <returns></returns>
    public IEnumerator LoadLoadBG()
    {
        if (LoadBGTexture == null) {
            var request = new BundleDataRequest(LoadBgPath, CSSettingsV3.Slotset[ID].BgVer, LoadBgName);
            request.StorageType = StorageType.Not;

            // Unlike LoadLogo, this returns the load routine without running it, so the caller
            // must run it. An EmptyRoutine is returned when the texture is already cached.
            return DatasManager.Load(request, () => {
                LoadBGTexture = (Texture)request.MainData;
            });
        }

        return new EmptyRoutine();
    }
    /// <summary>
    /// 讀取機台來源
    /// </summary>
    /// <returns></returns>
    protected IEnumerator LoadSlotSource()
    {
        if (SourceSlot == null) {
            var ver = CSSettingsV3.Slotset[ID].SourceVer;
            var req = new GameObjBundleRequest(SlotSourcePath, ver, SlotSourceName);
            req.StorageType = StorageType.Not;
            // Same pattern as LoadLoadBG, but with a prefab request and SourceVer. The loaded
            // prefab is what GetSource searches.
            return DatasManager.Load(req, () => {
                SourceSlot = (GameObject)req.MainData;
            });
        }

        return new EmptyRoutine();
    }

    /// <summary>
    /// 讀取機台所屬線上圖件
    /// </summary>
    /// <returns></returns>
    protected IEnumerator LoadPSD()
    {
        if (BoneBodys != null && BoneBodys.Length > 0) {

            //讀取機台PSD
            foreach (var name in BoneBodys) {
                // The extension is stripped from each name before it is joined to BoneBodyPath.
                // Each bundle load finishes before the next starts.
                var loadPath = BoneBodyPath + name.ExRemoveExtension();
                yield return EngineU5.DatasManagerV2.AssetMgr.LoadAssetBundle(loadPath).Single().Start();
            }
        }
    }

    /// <summary>
    /// 讀取音樂
    /// </summary>
    /// <returns></returns>
    public IEnumerator LoadMusic()
    {
        if (SourceAudio == null) {
            // The dictionary is assigned before any clip loads, so any later call skips loading,
            // even one made while loading is still going on.
            SourceAudio = new Dictionary<SlotDefaultSound, AudioClip>();
            var soundTypes = SlotCommonData.GetExBgSoundAry(ID);
            foreach (var type in soundTypes) {
                var id = SlotCommonData.GetSoundStartId(ID, type);
                // Sound types with no row in the Sound table are skipped.
                if (CSSettingsV3.Sound.ContainsRow(id)) {
                    var audioPath = CSSettingsV3.Sound.GetPath(GameDatasManager.Get<LoginData>().Language, id);
                    var version = CSSettingsV3.Sound[id].Version;
                    string[] files = audioPath.Split('/');
                    if (files.Length > 0) {
                        // The asset name is the last path segment; for example, sound/bgm/main
                        // gives main.
                        string audioName = files[files.Length - 1];
                        var req = new BundleDataRequest(audioPath, version, audioName);
                        req.StorageType = StorageType.Not;
                        yield return DatasManager.Load(req, () => {
                            // Dictionary.Add throws if the same sound type appears twice in the
                            // list.
                            SourceAudio.Add(type, (AudioClip)req.MainData);
                        }).Single().Start();
                    }
                }
            }
        }
    }
    /// <summary>
    /// 讀取所有Res
    /// </summary>
    /// <returns></returns>
    public IEnumerator LoadAllRes(Action<int> onProgress, int Min = 0, int Max = 100)
    {
        //先＋０
        onProgress(Min);

        //計算讀取數目
        var unitProgress = _loadList.Count > 0 && _loadList.Count <= Max ? (Max - Min) / _loadList.Count : 1;

        //計算當前進度
        var nowProgress = Min;

        // The step is (Max - Min) / count in integer division, or 1 when the list is empty or
        // longer than Max. With Min 0, Max 100 and three routines, it reports 0, 33, 66 and 99,
        // then finally 100.
        for (int i = 0, count = _loadList.Count; i < count; i++) {
            // Each routine is created from its factory and awaited before the next one starts.
            yield return new Cyrevio.CoroutineV2Core.DefferCalcEnumerator(_loadList[i]).Single().Start();

            //加上去
            nowProgress += unitProgress;
            // The clamp keeps progress at or below Max when the step falls back to 1 and there are
            // more routines than Max - Min.
            if (nowProgress > Max) {
                nowProgress = Max;
            }
            onProgress(nowProgress);
            DebugEx.Log(string.Format("讀取機台所有資源:{0}", nowProgress));
        }
        //結束
        onProgress(Max);
    }


    /// <summary>
    /// 建構機台資訊(原本的Create)
    /// </summary>
    /// <param name="id"></param>
    public static BaseSetting CreateInstance(int id)
    {
        // Resolves the type named Setting plus the ID (Setting12 for 12) and calls its
        // parameterless constructor. If no such type exists, Type.GetType returns null and
        // Activator.CreateInstance throws.
        return (BaseSetting)Activator.CreateInstance(System.Type.GetType("Setting" + id));
    }
}
