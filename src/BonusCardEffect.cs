/*
 * Spawns one-shot bonus card effects from prefabs under Resources and removes each one after its
 * animation has played. Show instantiates the effect under a parent and returns the Run
 * enumerator, so the caller must drive it. Run adds the icon, starts the two-part sound and
 * destroys the effect. ShowBetEffect applies the same timing to a separate bet-up prefab.
 */
using System.Collections;
using UnityEngine;
using Common.Audio;
using System.Collections.Generic;

public class BonusCardEffect : MonoBehaviour
{
	[SerializeField]
    [HeavyDutyInspector.Comment("內容", HeavyDutyInspector.CommentType.Info)]
    private GameObject _content;
    [SerializeField]
    [HeavyDutyInspector.Comment("動畫機", HeavyDutyInspector.CommentType.Info)]
    private Animator _animator;

    //顯示飛的東西
    private IEnumerator Run(IResourceItem item)
    {
		///////////////Icon物件//////////////
		ResourceRecoveryContainer itemObj = item.AddIconObj(_content);
        itemObj.GetComponentInChildren<BonusCardItemIcon>().UINumber.gameObject.SetActive(false);

        StartCoroutine(PlayAudio());
        // Only the first clip of the controller sets the lifetime. Destroying the object also ends
        // PlayAudio, so sound 611 plays only if this clip lasts at least 2.3 seconds.
        float sec = _animator.runtimeAnimatorController.animationClips[0].length;

        yield return new WaitForSeconds(sec);
        //結束消除物件
        Destroy(gameObject);
    }

    private IEnumerator PlayAudio()
    {
        CSAudio.Play(610);

        yield return new WaitForSeconds(2.3f);
        CSAudio.Play(611);
    }

    public static IEnumerator ShowBetEffect(GameObject parent)
    {
        GameObject objPrefab = (GameObject)Resources.Load("prefabs/Effect/BonusCardBetUp", typeof(GameObject));
        GameObject obj = GameObjectExtension.ExAddChild(parent, objPrefab);

        var animator = obj.GetComponentInChildren<Animator>();
        // As in Run, only the first clip's length decides when the spawned object is removed.
        var sec = animator.runtimeAnimatorController.animationClips[0].length;

        yield return new WaitForSeconds(sec);
        Destroy(obj);
    }

    public static IEnumerator Show(GameObject parent, IResourceItem item)
    {
        GameObject objPrefab = (GameObject)Resources.Load("prefabs/Effect/BonusCardEffect", typeof(GameObject));
        GameObject obj = GameObjectExtension.ExAddChild(parent, objPrefab);

        BonusCardEffect script = obj.GetComponent<BonusCardEffect>();

        return script.Run(item);
    }
}
