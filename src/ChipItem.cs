/*
 * Splits a bet amount into chips of eight denominations and animates them: getObj reads the
 * denomination values for the game type from settings and greedily counts chips from the largest
 * value down. In bet mode it adds one chip prefab per counted chip under flyObj, and in lay mode
 * it stacks them into the chipObjs piles placed at chipPoses. Run calls getObj first, then tweens
 * each child of flyObj from one point to another and destroys it on arrival. BetShow and GetShow
 * only start Run through CoroutineV2, and every instance shares one static prefab cache that Awake
 * fills.
 */
using Common.Utils.Json;
using DG.Tweening;
using HeavyDutyInspector;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ChipItem : MonoBehaviour
{
    /// <summary>
    /// Denomination values filled by getObj from settings keys 301 to 308 into indices 0 to 7; the
    /// greedy split walks from index 7 down, so it expects them in ascending order.
    /// </summary>
    private double[] chipsPrice;
    [SerializeField]
    [Comment("墩", CommentType.Info, 0)]
    public GameObject[] chipObjs;
    [SerializeField]
    [Comment("飛", CommentType.Info, 0)]
    public GameObject flyObj;
    /// <summary>
    /// Chip count per denomination from the latest getObj call; each entry is reset before it is
    /// recomputed.
    /// </summary>
    private int[] chipsNum = new int[8];
    /// <summary>
    /// Static, so the eight loaded prefabs are shared by every ChipItem and loaded only by the
    /// first Awake that finds the cache empty.
    /// </summary>
    static GameObject[] chipObjPrefabs;

    private void Awake()
    {
        if (chipObjPrefabs.ExIsNullOrEmpty()==true)
        {
            chipObjPrefabs = new GameObject[8];
            for (int i = 0; i < 8; i++)
            {
                chipObjPrefabs[i] = Resources.Load<GameObject>("prefabs/Chip/TableChip" + (i + 1));
            }
        }
    }
    /// <summary>
    /// The child count is read once after getObj, and children are taken from last to first, so
    /// each index stays valid while earlier chips are still flying.
    /// </summary>
    public IEnumerator Run(GameObject parent, double betNum, ChipGameType gameType, Vector3 from, Vector3 to, float flyTime = 0.5f, Vector3[] chipPoses = null)
    {
        getObj(parent, betNum, gameType, ChipState.Bet, chipPoses);
        int count = flyObj.transform.childCount;

        while (count > 0)
        {
            if (flyObj)
            {
                var fireball = flyObj.transform.GetChild(count - 1).gameObject;
                fireball.transform.position = from;

                // Scales the chip's grandparent to 1 over one second; this tween is started again
                // for every chip.
                fireball.transform.parent.parent.DOScale(1, 1).SetEase(Ease.Linear);

                var tab = fireball.transform.DOMove(new Vector3(to.x, to.y, to.z), flyTime).OnComplete(() =>
                {
                    Destroy(fireball);
                }).SetEase(Ease.Linear);
                // A very short wait, so chips leave one after another rather than all in the same
                // frame.
                yield return new WaitForSeconds(0.001F);
            }
            count--;
        }
        yield return null;
    }

    public void BetShow(GameObject parent, Vector3 from, Vector3 to, double num, ChipGameType gameType, float flyTime = 0.25f, Vector3[] chipPoses = null)
    {
        CoroutineV2.Single(Run(parent, num, gameType, from, to, flyTime, chipPoses)).Start();
    }
    public void GetShow(GameObject parent, Vector3 to, double num, ChipGameType gameType, float flyTime = 0.6f)
    {
        CoroutineV2.Single(Run(parent, num, gameType, parent.transform.position, to, flyTime)).Start();
    }
    /// <summary>
    /// itemCountPerChip sets how many chips a lay-mode pile holds before the next pile is used.
    /// </summary>
    public void getObj(GameObject parent, double totalPrice, ChipGameType gameType, ChipState layType = ChipState.Bet, Vector3[] chipPoses = null, int itemCountPerChip = 10)
    {
        if (gameType == ChipGameType.Sicbo)
        {
            chipsPrice = new double[]{
            Common.Settings.CSSettingsV3.Sicbo.FixedSicBo[301].Value,
            Common.Settings.CSSettingsV3.Sicbo.FixedSicBo[302].Value,
            Common.Settings.CSSettingsV3.Sicbo.FixedSicBo[303].Value,
            Common.Settings.CSSettingsV3.Sicbo.FixedSicBo[304].Value,
            Common.Settings.CSSettingsV3.Sicbo.FixedSicBo[305].Value,
            Common.Settings.CSSettingsV3.Sicbo.FixedSicBo[306].Value,
            Common.Settings.CSSettingsV3.Sicbo.FixedSicBo[307].Value,
            Common.Settings.CSSettingsV3.Sicbo.FixedSicBo[308].Value
            };
        }
        else if (gameType == ChipGameType.Card)
        {
            
        }
        else if (gameType == ChipGameType.Roulette)
        {
            chipsPrice = new double[]{
            Common.Settings.CSSettingsV3.Roulette.FixedRoulette[301].Value,
            Common.Settings.CSSettingsV3.Roulette.FixedRoulette[302].Value,
            Common.Settings.CSSettingsV3.Roulette.FixedRoulette[303].Value,
            Common.Settings.CSSettingsV3.Roulette.FixedRoulette[304].Value,
            Common.Settings.CSSettingsV3.Roulette.FixedRoulette[305].Value,
            Common.Settings.CSSettingsV3.Roulette.FixedRoulette[306].Value,
            Common.Settings.CSSettingsV3.Roulette.FixedRoulette[307].Value,
            Common.Settings.CSSettingsV3.Roulette.FixedRoulette[308].Value
            };
        }


        int count = 0;
        for (int i = 7; i >= 0; i--)
        {
            chipsNum[i] = 0;
            // Greedy split with integer division and modulo, for example a price of 100 and a
            // total of 350 give 3 chips with 50 left, which is then below the price.
            while (totalPrice >= chipsPrice[i])
            {
                chipsNum[i] = (int)totalPrice / (int)chipsPrice[i];
                totalPrice = totalPrice % (int)chipsPrice[i];
            }

            if (layType != ChipState.Lay)
            {
                for (int k = 0; k < chipsNum[i]; k++)
                {
                    // Sets the local position on the shared static prefab itself before each chip
                    // is added under flyObj.
                    chipObjPrefabs[i].transform.localPosition = new Vector3(10000, 10000, 0);
                    flyObj.ExAddChild(chipObjPrefabs[i]);
                }
            }
            else
            {
                for (int j = 0; j < chipsNum[i]; j++)
                {
                    // Pile index is count divided by itemCountPerChip, and count stops at
                    // itemCountPerChip times the number of poses minus one. With 10 per pile and 2
                    // poses, chips 1 to 10 go to pile 0 and every chip from 11 on goes to pile 1.
                    chipObjs[count / itemCountPerChip].ExAddChild(chipObjPrefabs[i]);
                    if (chipPoses.Length==0 || chipPoses.Length > 3)
                    {
                        Debug.LogError("籌碼至少一注，至多三注，目前為 : " + chipPoses.Length + " 注!!!!!!!!!!!");
                    }

                    if (count < itemCountPerChip * chipPoses.Length - 1)
                    {
                        count++;
                    }
                }

                // Runs once per denomination and moves each pile that has a pose to its matching
                // entry in chipPoses.
                for (int j = 0; j < chipPoses.Length; j++)
                {
                    chipObjs[j].transform.localPosition = chipPoses[j];
                }
            }
            
        }
    }


}
