using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;
using static Common.Settings.TablesV3.Fish001Table;
using Common.Settings;
using Engine;
using HeavyDutyInspector;
using Engine.GameDatas;
using Engine.Loader;

[System.Serializable]
public class PathClass
{
    public Vector3[] Points;
}

[System.Serializable]
public class DoPathObjSet
{
    [Comment("AllPath")]
    public Transform AllPath;

    [Comment("Sample Path")]
    public Transform SamplePath;

    [Comment("Run Object")]
    public Transform RunObject;

    [Comment("ShadowPlane")]
    public GameObject ShadowPlane;

    [Comment("ShadowLight")]
    public GameObject ShadowLight;

    [Comment("fps物件")]
    public GameObject FpsObj;
}

[System.Serializable]
public class TestPathIds
{
    public int FISHID;

    public int PATHID;

    public float Time = 1;

    public Ease EaseType = Ease.Linear;
}

/// <summary>
/// 拿取dotween設定檔 路徑,在遊戲中須將此類拿掉
/// </summary>
public class DoPathTool : MonoBehaviour
{
    [Comment("DoPath Obj Set")]
    public DoPathObjSet DoPathObj;

    [Comment("Check Path")]
    public int PathNum;

    [Comment("Test Path Ids")]
    public TestPathIds[] TestPathIds;

    [Comment("Check Path Points")]
    public PathClass[] PathPoints;

    Dictionary<float, int> FishShodowPanels;

    FishTable table { get; set; }

    void Awake()
    {
        FishShodowPanels = new Dictionary<float, int>();
        for (int i = DoPathObj.AllPath.childCount - 1; i >= 0; i--)
            GameObject.Destroy(DoPathObj.AllPath.GetChild(i).gameObject);
        GameObject.Destroy(DoPathObj.SamplePath.gameObject);

        this.LoadSetting();
    }

    void LoadSetting()
    {
        QualitySettings.vSyncCount = 0;
        LoaderManager.IsLocation = true;
        EngineU5.DatasManagerV2.WWWMgr.IsLocation = true;
        Application.targetFrameRate = Config.GameFps;
        Screen.sleepTimeout = Config.SleepTimeOut;
        Input.multiTouchEnabled = false;
        DoPathObj.FpsObj.SetActive(true);

        if (this.TestPathIds.Length == 0)
        {
            return;
        }
       
        this.table = CSSettingsV3.Fish001.Fish;
        this.RunPath();
    }

    protected virtual void RunPath()
    {
        var sampleFish = Resources.Load<GameObject>("Fish/FishObj/FishObj");
        
        for (int i = 0; i < this.TestPathIds.Length; i++)
        {
            var con = this.TestPathIds[i];
            
            var fishDefine = this.table[con.FISHID];
            
            var id = fishDefine.BodyId;
            var body = DoPathObj.RunObject.Find("FishBoby_" + id);
            var fish = DoPathObj.AllPath.gameObject.ExAddChild(sampleFish, con.FISHID.ToString());
            var fishObj = fish.ExAddChild(body.gameObject);

            var fs = fishObj.GetComponent<FishStruct>();
            var shadowObj = fs.Ani3D.transform.parent.Find("Shadow");


            fishObj.transform.localPosition = new Vector3(0, 0, fishDefine.Depth);
            
            var bodyScale = fishDefine.BodyScale;
            if (bodyScale > 1)////針對大魚縮放 
            {

                Transform tmp = fs.Ani3D.transform;
                tmp.localScale = new Vector3(bodyScale, bodyScale, bodyScale);
                tmp.localPosition = tmp.localPosition * bodyScale;

                tmp = fs.PlaneDepthPos;
                tmp.localPosition = tmp.localPosition * bodyScale;

                shadowObj.localPosition = shadowObj.localPosition * bodyScale;

                Projector _tmpPro = shadowObj.GetComponent<Projector>();
                _tmpPro.nearClipPlane *= bodyScale;
                _tmpPro.farClipPlane *= bodyScale;
                _tmpPro.orthographicSize *= bodyScale;
            }

            shadowObj.GetComponent<DrawTargetObject>().targetDirection = DoPathObj.ShadowLight.transform;

            // 魚影體
            var depth = fs.PlaneDepthPos.position.z;
            if (FishShodowPanels.ContainsKey(depth) == false)
            {
                FishShodowPanels.Add(depth, 1);
                var shadowPanel = DoPathObj.AllPath.gameObject.ExAddChild(DoPathObj.ShadowPlane);
                shadowPanel.transform.position = new Vector3(0, 0, depth);
            }

            CheckRun(fish, con);
        }
    }


    protected virtual void CheckRun(GameObject obj, TestPathIds con)
    {
        obj.transform.localPosition = PathPoints[con.PATHID - 1].Points[0];

        obj.transform.DOPath(PathPoints[con.PATHID - 1].Points, con.Time, PathType.CatmullRom, PathMode.TopDown2D, 20)
            .SetLookAt(0.01f)
            .SetEase(con.EaseType)
            .OnComplete(() => CheckRun(obj, con));
    }

    /// <summary>
    /// UpdateInfo
    /// </summary>
    public void UpdateInfo()
    {
        PathNum = DoPathObj.AllPath.childCount;
        PathPoints = new PathClass[PathNum];

        for (int i = 0; i < PathNum; i++)
        {
            Transform path = DoPathObj.AllPath.Find("Path" + (i + 1));

            if (path == null)
            {
                Debug.Log("找不到PATH" + i);
                return;
            }

            DOTweenPath doPath = path.GetComponent<DOTweenPath>();

            List<Vector3> points = new List<Vector3>();

            points.Add(path.position); //起始点
            points.AddRange(doPath.wps);//clone 路经点坐标

            PathClass pc = new PathClass();
            pc.Points = points.ToArray();

            PathPoints[i] = pc;
        }
    }

    /// <summary>
    /// LoadPath
    /// </summary>
    public void LoadPath(Json points, int id)
    {
        List<Vector3> newPoints = new List<Vector3>();

        for (int i = 1; i < points.Count; i++)
        {
            Json roor = points[i];

            var posi = new Vector3(((float)roor[0]), ((float)roor[1]), 0);
            newPoints.Add(posi);
        }

        GameObject pathObj = DoPathObj.AllPath.gameObject.ExAddChild(DoPathObj.SamplePath.gameObject, "Path" + id);
        pathObj.transform.localPosition = new Vector3((float)points[0][0], (float)points[0][1], 0);
        DOTweenPath doPath = pathObj.GetComponent<DOTweenPath>();
        doPath.wps = newPoints;

        PathNum = DoPathObj.AllPath.childCount;
    }

    /// <summary>
    /// AddPath
    /// </summary>
    public void AddPath()
    {
        PathNum = DoPathObj.AllPath.childCount;
        DoPathObj.AllPath.gameObject.ExAddChild(DoPathObj.SamplePath.gameObject, "Path" + (PathNum + 1));
        UpdateInfo();
    }

    /// <summary>
    /// ClearPath
    /// </summary>
    public void ClearPath()
    {
        for (int i = DoPathObj.AllPath.childCount - 1; i >= 0; i--)
            DestroyImmediate(DoPathObj.AllPath.GetChild(i).gameObject);

        PathNum = DoPathObj.AllPath.childCount;
        PathPoints = null;
        TestPathIds = null;
    }
}
