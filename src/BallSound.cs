/*
 * Plays a repeating rolling sound on the ball, started by its collisions. The first collision
 * starts a coroutine that plays a pooled sound every 0.8 seconds until dontPlayRollingSound is
 * set, and isPlaying stops later collisions from starting a second loop until Reset clears it.
 * StopMusic ends the loop and silences that sound, and OnDestroy ends the loop.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using Roulette;

public class BallSound : MonoBehaviour
{
    public Casino.Roulette.RouletteController _controller;
    private bool isPlaying;
    public bool dontPlayRollingSound;
    private float rollingSoundTime = 0.8f;	//滾動音播放時間
    private Coroutine rollingRoutine;

    IEnumerator PlayRollingSound()
    {
        isPlaying = true;
        yield return new WaitForSeconds(0.1f);
        while (true)
        {
            // The flag is read once per pass, so setting it ends the loop only at the next
            // interval, up to 0.8 seconds later.
            if (dontPlayRollingSound)
            {
                break;
            }
            _controller.SlotSoundPool.Play (3021031);
            yield return new WaitForSeconds(rollingSoundTime);
        }

        yield return null;
    }

    void OnCollisionEnter(Collision collision)
    {
        if(dontPlayRollingSound)
        {
            _controller.SlotSoundPool.Play (3021032);
        }

        if (!isPlaying)
        {
            rollingRoutine = StartCoroutine(PlayRollingSound());
        }
    }

    public void StopMusic()
    {
        if (rollingRoutine != null)
        {
            StopCoroutine(rollingRoutine);
            rollingRoutine = null;
        }
        _controller.SlotSoundPool.Stop (3021031);
    }

    public void Reset()
    {
        isPlaying = false;
        dontPlayRollingSound = false;
    }

    private void OnDestroy()
    {
        if (rollingRoutine != null)
        {
            StopCoroutine(rollingRoutine);
            rollingRoutine = null;
        }
    }
}
