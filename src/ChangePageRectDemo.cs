/*
 * Runs a carousel of transforms: the first item.Length-1 entries form the visible row, and the
 * last waits off to the right. OnNext locks input and starts Next, which tweens every visible item
 * 350 units left, shrinks the enlarged third slot, enlarges the fourth, and slides the waiting
 * item in from x 1050 to 700. When all tweens finish, the arrays rotate so the leftmost item
 * becomes the waiting one, and input unlocks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class ChangePageRectDemo : MonoBehaviour
{
    public Transform[] item;
    private Transform[] _currentObjs;
    private Transform _readyObj;

    private bool _canChange;

    public float duration = 2.3f;

    // Use this for initialization
    void Start()
    {
        // Initializes DOTween with tween recycling and safe mode on and verbose logging, with room
        // for 200 tweeners and 10 sequences.
        DOTween.Init(true, true, LogBehaviour.Verbose).SetCapacity(200, 10);
        _currentObjs = new Transform[item.Length - 1];
        for (int i = 0; i < _currentObjs.Length; i++)
        {
            _currentObjs[i] = item[i];
        }

        _readyObj = item[item.Length - 1];

        // Needs at least five items, since index 2 is the enlarged centre slot and Next also uses
        // index 3.
        _currentObjs[2].transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);      
        _canChange = true;
    }

    public void OnNext()
    {
        if (!_canChange)
            return;

        _canChange = false;
        CoroutineV2.StartCoroutine(Next());
    }

    public IEnumerator Next()
    {
        IList<IEnumerator> tableV3 = new List<IEnumerator>();
        for (int i = 0; i < _currentObjs.Length; i++)
        {
            Vector3 oldPos = _currentObjs[i].localPosition;
            // The target keeps only the shifted x and sets y and z to 0.
            Vector3 targetPos = new Vector3(oldPos.x - 350, 0);
            tableV3.Add(MoveTween(_currentObjs[i], oldPos, targetPos));
        }

        tableV3.Add(ScaleTween(_currentObjs[2], new Vector3(1.2f, 1.2f, 1.2f), Vector3.one));
        tableV3.Add(ScaleTween(_currentObjs[3], Vector3.one, new Vector3(1.2f, 1.2f, 1.2f)));
        tableV3.Add(MoveTween(_readyObj, new Vector3(1050, 0, 0), new Vector3(700, 0, 0)));

        IEnumerator[] action = new IEnumerator[tableV3.Count];
        for (int i = 0; i < action.Length; i++)
        {
            action[i] = tableV3[i];
        }

        DebugEx.LogWarning("start");
        yield return CoroutineV2.Parallel(action).Start(null);
        DebugEx.LogWarning("Completion");

        // Rotation example with items A to E: visible A,B,C,D and waiting E become visible B,C,D,E
        // and waiting A, so the item just enlarged at index 3 now sits at index 2.
        Transform tempObj = _readyObj;
        _readyObj = _currentObjs[0];

        for (int i = 1; i < _currentObjs.Length; i++)
        {
            _currentObjs[i - 1] = _currentObjs[i];
        }

        _currentObjs[_currentObjs.Length - 1] = tempObj;
        _canChange = true;

    }

    public void OnLast()
    {
        if (!_canChange)
            return;

        _canChange = false;
    }


    public IEnumerator MoveTween(Transform target, Vector3 oldPos, Vector3 targetPos)
    {
        target.localPosition = oldPos;
        yield return target.DOLocalMove(targetPos, duration).WaitForCompletion();
    }
    public IEnumerator ScaleTween(Transform target, Vector3 oldScale, Vector3 targetScale)
    {
        target.localScale = oldScale;
        yield return target.DOScale(targetScale, duration).WaitForCompletion();
    }
}
