/*
 * Plays a resource-gain animation. An icon appears, splits into pieces that follow animated paths,
 * and the pieces fly to a target position chosen by resource type and screen orientation while
 * matching sounds play. Show creates the effect under the current canvas and waits for Run to
 * finish. Types without their own case skip the pieces and only play the icon's "End" animation.
 * Either way, the effect destroys itself and then calls CSAudio.StopSound.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using HeavyDutyInspector;
using Common.Audio;
public class EffectItemFly : MonoBehaviour {

    [SerializeField]
    [Comment("Icon", CommentType.Info)]
    private Image _uiIcon;
	[SerializeField]
    [Comment("動畫機", CommentType.Info)]
    private Animator _animator;

    //顯示飛的東西
    public IEnumerator Run(ResourceItemType type, GameObject[] effObj, Vector2 pos)
    {
        bool isdefault = false;

        GameObject _aniObj = (GameObject)Resources.Load("prefabs/Effect/ItemDividObject", typeof(GameObject));
        MainControl.Instance.MainSourceManager.ResourceItemIcon.Set(_uiIcon, type,false);

        //前置時間
        yield return new WaitForSeconds(0.5f);

        int getSoundId;
        Vector3 targetPos;

        // Money and GuestMoney share a branch. Each case plays a start sound, keeps a collect
        // sound for later, and picks one of two fixed targets using
        // MainControl.Instance.IsPortrait. Any other type falls to default, which sets isdefault.
        switch (type) {
            case ResourceItemType.Money:
            case ResourceItemType.GuestMoney:
                CSAudio.Play(603);
                getSoundId = 604;
                targetPos = !MainControl.Instance.IsPortrait ? new Vector3(-497f, 360f, 0f) : new Vector3(-313f, 666f, 0f);
                break;
            case ResourceItemType.Contribution:
                CSAudio.Play(605);
                getSoundId = 606;
                targetPos = !MainControl.Instance.IsPortrait ? new Vector3(-670f, 360f, 0f) : new Vector3(-306f, 685f, 0f);
                break;
            case ResourceItemType.VipPoint:
                CSAudio.Play(607);
                getSoundId = 608;
                targetPos = !MainControl.Instance.IsPortrait ? new Vector3(-588f, 360f, 0f) : new Vector3(-366f, 678f, 0f);
                break;
            default:
                CSAudio.Play(607);
                getSoundId = 608;
                targetPos = !MainControl.Instance.IsPortrait ? new Vector3(-664f, 362f, 0f) : new Vector3(-366f, 678f, 0f);
                isdefault = true;
                break;
        }

        _animator.Play("Flying");
        // Turning each object off and then on runs its OnEnable again, so the extra effects
        // restart even when they were already active.
        if (!effObj.ExIsNull()) {
            foreach (GameObject obj in effObj) {
                obj.SetActive(false);
                obj.SetActive(true);
            }
        }
        if (!isdefault)
        {
            List<GameObject> allFlyObj = new List<GameObject>();
            List<float> allFlySec = new List<float>();
            //總塊數
            int _nowNum = _aniObj.transform.GetChild(0).GetComponent<Animator>().runtimeAnimatorController.animationClips.Length;
            //產出塊
            for (int i = 1; i <= _nowNum; i++)
            {
                GameObject _objPath = MainControl.NowCanvas.ExAddChild(_aniObj);
                _objPath.transform.position = pos;
                _objPath = _objPath.transform.GetChild(0).gameObject;
                Animator _aniPath = _objPath.GetComponent<Animator>();
                _aniPath.Play("ItemFly_Path" + i);
                float path_sec = _aniPath.runtimeAnimatorController.animationClips[i - 1].length;
                bool _isShow = false;

                //找出要的物件
                foreach (Transform trans in _objPath.transform)
                {
                    // Each piece has children named by the resource type's integer value. Only the
                    // matching child stays active, and it gets a random rotation. A piece with no
                    // matching child is destroyed and is not added to the fly lists.
                    if (trans.name == ((int)type).ToString())
                    {
                        trans.gameObject.SetActive(true);
                        trans.DORotate(new Vector3(0, 0, RandomEx.GetInt(0, 360)), 0);
                        Animator _aniFly = trans.GetComponent<Animator>();
                        allFlyObj.Add(trans.gameObject);
                        allFlySec.Add(path_sec);

                        _isShow = true;
                    }
                    else
                    {
                        trans.gameObject.SetActive(false);
                    }
                }

                //刪除多餘物件
                if (!_isShow && !_objPath.ExIsNull())
                {
                    Destroy(_objPath.transform.parent.gameObject);
                }
                
            }

            GameObject _boomObj = (GameObject)Resources.Load("prefabs/Effect/ItemDividEnd", typeof(GameObject));
            _boomObj = MainControl.NowCanvas.ExAddChild(_boomObj, false);
            // The burst appears at the target after 0.3 s. Each Flyaway waits for its own path
            // clip length, and only index 1 plays the collect sound, so the sound plays once.
            CoroutineV2.Single(ShowBoom(_boomObj, type, targetPos)).Start(this);
            for (int i = 1; i <= allFlyObj.Count; i++) {
                CoroutineV2.Single(Flyaway(i, allFlyObj[i - 1], allFlySec[i - 1], targetPos, getSoundId)).Start(this);
            }
            yield return new WaitForSeconds(1.6f);
            if (!_boomObj.ExIsNull()) {
                Destroy(_boomObj);
            }
            allFlyObj.Clear();
            allFlySec.Clear();
            _boomObj = null;
        }
        else
        {
            yield return new WaitForSeconds(0.3f);
            CSAudio.Play(getSoundId);
            _animator.Play("End");
            yield return new WaitForSeconds(0.5f);
        }
        _aniObj = null;
        
        if (!gameObject.ExIsNull()) {
            Destroy(gameObject);
        }
        CSAudio.StopSound();
    }
    IEnumerator ShowBoom(GameObject _boomObj, ResourceItemType type, Vector3 targetPos) {
        yield return new WaitForSeconds(.3f);

        _boomObj.SetActive(true);
        _boomObj.transform.Find("DividEnd_P").gameObject.SetActive(true);
                
        foreach (Transform trans in _boomObj.transform)
        {
            if (trans.name != "DividEnd_P")
                trans.gameObject.SetActive( trans.name == ((int)type).ToString());
        }
        _boomObj.transform.position = targetPos;
        _animator.Play("End");

        yield break;
    }
    IEnumerator Flyaway(int index, GameObject obj, float flyNum, Vector2 targetPos, int getSoundId) {
        yield return new WaitForSeconds(flyNum);

        if (index == 1)
            CSAudio.Play(getSoundId);

        // The grandparent of obj is the spawned ItemDividObject instance. It shrinks to 0.3 while
        // obj moves to the target, and the whole instance is destroyed when the move completes.
        obj.transform.parent.parent.DOScale(.3f, 1f).SetEase(Ease.InOutExpo);
        obj.transform.DOMove(targetPos, 1f).OnComplete(() => {
            Destroy(obj.transform.parent.parent.gameObject);
        }).SetEase(Ease.InOutExpo);

        yield break;
    }
    void OnDestroy()
    {
        CoroutineV2.StopCoroutinesBy(this);
    }
    /// <summary>
    /// The parent's world position places the effect itself, while position sets where the split
    /// pieces start.
    /// </summary>
    public static IEnumerator Show(GameObject parent, ResourceItemType type, GameObject[] effObj = null, Vector2 position = default(Vector2))
    {
        return Show(parent.transform.position, type, effObj, position);
    }

    public static IEnumerator Show(Vector3 position, ResourceItemType type, GameObject[] effObj, Vector2 pos)
    {
        GameObject objPrefab = (GameObject)Resources.Load("prefabs/Effect/EffectItemFly", typeof(GameObject));
        EffectItemFly script = MainControl.NowCanvas.ExAddChild(objPrefab).GetComponent<EffectItemFly>();
        script.transform.position = position;

        // Yielding the started coroutine holds the caller until Run has finished and the effect
        // has been destroyed.
        yield return CoroutineV2.Single(script.Run(type, effObj, pos)).Start(script);
    }
}
