/*
 * Lays out a baccarat scoreboard. Each recorded hand goes to the bead plate and the big road.
 * Unless the first bet is a tie, it also goes to the big eye, small and cockroach roads, which are
 * derived from big road column lengths. The big and bottom roads are fixed grids of 36×6 cells
 * indexed column by column, so index % 6 is the row and a streak that cannot go down turns right
 * in steps of 6. Initialize must run before AddRecord. AskRoad previews one hypothetical hand: it
 * saves the cursors, writes the hand hidden, blinks it, then pops it and restores the cursors.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;

public class BeadRoadForm : MonoBehaviour
{
    /// <summary>
    /// The order fixes each road's int value. That value indexes bottomRoadForm, bottomRoadObjs,
    /// bottomRoadData and the cursor arrays, and sets the column offset the road compares against:
    /// road + 1 within a column, road + 2 on a new column.
    /// </summary>
    private enum BottomRoad
    {
        bigEyeRoad,
        smallRoad,
        cockroachRoad
    }

    /// <summary>
    /// none (-1) means the big road is still too short for this road to produce an entry, so
    /// nothing is written.
    /// </summary>
    private enum RoadColor
    {
        none = -1,
        Red,
        Blue
    }

    private static readonly Color blue = ColorEx.GetColorFromHex32(0x00C0FFFF);
    private static readonly Color red = ColorEx.GetColorFromHex32(0xDD2624FF);

    [ComplexHeader("各路物件", Style.Line, Alignment.Center, ColorEnum.White, ColorEnum.White)]
    public GameObject beadPlateRoadForm;

    public GameObject bigRoadForm;
    public GameObject[] bottomRoadForm;

    [ComplexHeader("", Style.Line, Alignment.Center, ColorEnum.White, ColorEnum.White)]
    public GameObject beadPlateRoadPrefab;

    public GameObject bigRoadPrefab;

    public Image donutCircle;
    public Image solidCircle_red;
    public Image solidCircle_blue;

    public Image slash;

    /// <summary>
    /// Bead plate cells are created one per hand and destroyed on undo or Clear. The big and bottom
    /// grids instead keep a fixed count of pre-built cells.
    /// </summary>
    private List<GameObject> beadPlateRoadObjs = new List<GameObject>();

    private List<GameObject> bigRoadObjs = new List<GameObject>();
    private List<GameObject>[] bottomRoadObjs = new List<GameObject>[3] {new List<GameObject>(), new List<GameObject>(), new List<GameObject>()};

    /// <summary>
    /// Cursor into bigRoadObjs for the current column's newest cell; int.MinValue means nothing has
    /// been placed yet. When a streak turns right, this stays on the turning cell, so the next
    /// column starts just right of it.
    /// </summary>
    private int bigRoadIndex = int.MinValue;
    private int[] bottomRoadIndex = new int[3] {int.MinValue, int.MinValue, int.MinValue};

    /// <summary>
    /// Index of the newest cell of a streak that ran past the bottom row or into an occupied cell
    /// and continues rightwards along the same row. It is int.MinValue while the streak still runs
    /// down its column.
    /// </summary>
    private int bigRoadLongDragonIndex = int.MinValue;
    private int[] bottomRoadLongDragonIndex = new int[3] {int.MinValue, int.MinValue, int.MinValue};

    /// <summary>
    /// True only when the latest win started a new big road column. It chooses which comparison the
    /// bottom roads use, and ties leave it unchanged.
    /// </summary>
    private bool isNewBigRoadColumn;
    /// <summary>
    /// Logical big road: one inner list per streak of BankerWin or PlayerWin results, with no row
    /// limit and no ties. The bottom roads read column lengths from here, not from the grid.
    /// </summary>
    private List<List<CardBet>> bigRoadData = new List<List<CardBet>>();
    /// <summary>
    /// Equals bigRoadData.Count - 1 once a win is recorded; the compare functions index bigRoadData
    /// with it.
    /// </summary>
    private int bigRoadColumnIndex = -1;

    /// <summary>
    /// Per bottom road, the Red/Blue entries grouped into columns by runs of the same color. They
    /// decide whether the next mark goes down or starts a new column.
    /// </summary>
    private List<List<RoadColor>>[] bottomRoadData = new List<List<RoadColor>>[3] {new List<List<RoadColor>>(), new List<List<RoadColor>>(), new List<List<RoadColor>>()};

    #region 詢路

    /// <summary>
    /// Set while a preview hand is on screen; a second AskRoad during that time returns at once.
    /// </summary>
    private bool isAskingRoad;

    /// <summary>
    /// Snapshot of the cursors taken by StoreOriginData. The data lists are not saved, because
    /// RemoveLastBet pops their last entries itself.
    /// </summary>
    private int tempBigRoadIndex;
    private int[] tempBottomRoadIndex;
    private int tempBigRoadLongDragonIndex;
    private int[] tempBottomRoadLongDragonIndex;
    private int tempBigRoadColumnIndex;
    private bool tempIsNewBigRoadColumn;

    #endregion

    [Header("測試介面開關")]
    public bool sw = true;

    private bool bWin;

    private bool pWin;

    private bool tie;

    private bool pPair;

    private bool bPair;

    /// <summary>
    /// Reused buffer for the test panel; ToArray copies it before AddRecord.
    /// </summary>
    private List<CardBet> bets = new List<CardBet>();

    /// <summary>
    /// Test panel drawn when sw is on. The result is added first because AddRecord and WriteBigRoad
    /// place the hand from bets[0]. The pair toggles stay on across hands until unticked.
    /// </summary>
    private void OnGUI()
    {
        if (sw)
        {
            bPair = GUILayout.Toggle(bPair, "Banker pair");
            pPair = GUILayout.Toggle(pPair, "Player pair");

            bWin = GUILayout.Button("Banker Win");
            pWin = GUILayout.Button("Player Win");
            tie = GUILayout.Button("Tie");
            if (bWin || pWin || tie)
            {
                bets.Clear();

                if (bWin)
                    bets.Add(CardBet.BankerWin);

                if (pWin)
                    bets.Add(CardBet.PlayerWin);

                if (tie)
                    bets.Add(CardBet.Tie);

                if (bPair)
                    bets.Add(CardBet.BankerPair);

                if (pPair)
                    bets.Add(CardBet.PlayerPair);

                AddRecord(bets.ToArray());
            }

            if (GUILayout.Button("Clear"))
                Clear();
        }
    }

    /// <summary>
    /// Builds the big road grid and the three bottom road grids, 36 columns of 6 rows each (216
    /// cells). This must run once before any record is added, since the writers index into these
    /// lists.
    /// </summary>
    public void Initialize()
    {
        GameObject go;

        for (int i = 0; i < 36 * 6; i++)
        {
            go = bigRoadForm.ExAddChild(bigRoadPrefab);
            bigRoadObjs.Add(go);
        }

        foreach (BottomRoad road in global::System.Enum.GetValues(typeof(BottomRoad)))
        {
            GenEmptyData(road);
        }
    }

    /// <summary>
    /// Bottom road cells are bare Images. Exactly Color.clear marks a free cell, and the writers
    /// test for that value to decide occupancy.
    /// </summary>
    private void GenEmptyData(BottomRoad road)
    {
        GameObject go;

        for (int i = 0; i < 36 * 6; i++)
        {
            go = new GameObject(road.ToString(), typeof(RectTransform), typeof(Image));

            go.GetComponent<Image>().color = Color.clear;
            go.GetComponent<Image>().raycastTarget = false;
            go.transform.SetParent(bottomRoadForm[(int) road].transform);
            bottomRoadObjs[(int) road].Add(go);
        }
    }

    /// <summary>
    /// Entry point for one hand. bets[0] must be BankerWin, PlayerWin or Tie; pairs may follow.
    /// With isAskRoad the new marks are drawn with zero alpha so ShowBlinking can fade them in.
    /// </summary>
    public void AddRecord(CardBet[] bets, bool isAskRoad = false)
    {
        WriteBeadPlateRoad(bets, isAskRoad);

        WriteBigRoad(bets, isAskRoad);

        // A tie only adds a tie mark on the big road and leaves bigRoadData untouched, so the
        // bottom roads have nothing new to derive.
        if (bets[0] != CardBet.Tie)
            foreach (BottomRoad road in global::System.Enum.GetValues(typeof(BottomRoad)))
            {
                WriteBottomRoad(road, isAskRoad);
            }
    }

    /// <summary>
    /// Copies every cursor into the temp fields. New arrays are allocated so later writes to the
    /// live arrays leave the snapshot intact.
    /// </summary>
    private void StoreOriginData()
    {
        tempBigRoadIndex = bigRoadIndex;

        tempBottomRoadIndex = new int[bottomRoadIndex.Length];
        for (int i = 0; i < bottomRoadIndex.Length; i++)
        {
            tempBottomRoadIndex[i] = bottomRoadIndex[i];
        }

        tempBigRoadLongDragonIndex = bigRoadLongDragonIndex;

        tempBottomRoadLongDragonIndex = new int[bottomRoadLongDragonIndex.Length];
        for (int i = 0; i < bottomRoadLongDragonIndex.Length; i++)
        {
            tempBottomRoadLongDragonIndex[i] = bottomRoadLongDragonIndex[i];
        }

        tempBigRoadColumnIndex = bigRoadColumnIndex;
        tempIsNewBigRoadColumn = isNewBigRoadColumn;
    }

    /// <summary>
    /// Writes the snapshot back into the live cursors. StoreOriginData must have run first, since
    /// it allocates the temp arrays.
    /// </summary>
    private void GetBackOriginData()
    {
        bigRoadIndex = tempBigRoadIndex;

        for (int i = 0; i < bottomRoadIndex.Length; i++)
        {
            bottomRoadIndex[i] =  tempBottomRoadIndex[i];
        }

        bigRoadLongDragonIndex = tempBigRoadLongDragonIndex;
        
        for (int i = 0; i < bottomRoadLongDragonIndex.Length; i++)
        {
            bottomRoadLongDragonIndex[i] = tempBottomRoadLongDragonIndex[i];
        }

        bigRoadColumnIndex = tempBigRoadColumnIndex;
        isNewBigRoadColumn = tempIsNewBigRoadColumn;
    }

    /// <summary>
    /// Coroutine previewing one outcome: snapshot the cursors, add the outcome as a hidden ask-road
    /// record, blink it, wait, then remove it and restore the cursors.
    /// </summary>
    public IEnumerator AskRoad(CardBet bet)
    {
        if (isAskingRoad)
            yield break;

        isAskingRoad = true;

        StoreOriginData();
        
        AddRecord(new[] {bet}, true);

        // ShowBlinking does all its work before its only yield. The fades it starts run four
        // 0.25-second yoyo loops, about one second.
        ShowBlinking().Single().Start();

        // The wait outlasts the fades, so the preview marks are transparent again before they are
        // removed.
        yield return CoroutineV2.WaitTime(1.25f).Start();

        // StopAskingRoad or Clear may have run during the wait and already undone or wiped the
        // preview. Undoing again would remove a real record.
        if (!isAskingRoad)
            yield break;

        RemoveLastBet();

        GetBackOriginData();

        isAskingRoad = false;
    }

    /// <summary>
    /// Cancels a running preview at once. The AskRoad coroutine then finds isAskingRoad false and
    /// skips its own undo.
    /// </summary>
    public void StopAskingRoad()
    {
        if (isAskingRoad)
        {
            RemoveLastBet();
            GetBackOriginData();
            isAskingRoad = false;
        }
    }

    /// <summary>
    /// Fades in the newest marks. These are the last bead plate cell, the big road cell at the
    /// dragon cursor if set (else the column cursor), and the same choice per bottom road. Alpha
    /// goes from 0 up and back twice.
    /// </summary>
    private IEnumerator ShowBlinking()
    {
        beadPlateRoadObjs[beadPlateRoadObjs.Count - 1].GetComponent<BeadPlateRoad>().Blinking();

        if (bigRoadLongDragonIndex != int.MinValue)
        {
            bigRoadObjs[bigRoadLongDragonIndex].GetComponent<BigRoad>().Blinking();
        }
        else
        {
            bigRoadObjs[bigRoadIndex].GetComponent<BigRoad>().Blinking();
        }

        for (int i = 0; i < 3; i++)
        {
            if (bottomRoadLongDragonIndex[i] != int.MinValue)
            {
                bottomRoadObjs[i][bottomRoadLongDragonIndex[i]].GetComponent<Image>().DOFade(1, 0.25f).SetLoops(4, LoopType.Yoyo);
            }
            else
            {
                // A bottom road with no entry yet still holds int.MinValue and is skipped.
                if (bottomRoadIndex[i] != int.MinValue)
                {
                    bottomRoadObjs[i][bottomRoadIndex[i]].GetComponent<Image>().DOFade(1, 0.25f).SetLoops(4, LoopType.Yoyo);
                }
            }
        }
        
        yield break;
    }

    /// <summary>
    /// Undoes the latest hand. It destroys its bead plate cell, clears the cells under the current
    /// big and bottom cursors, and pops the last entry of bigRoadData and each bottomRoadData.
    /// Cursors are not moved here; GetBackOriginData restores them afterwards.
    /// </summary>
    private void RemoveLastBet()
    {
        var beadPlateRoadObj = beadPlateRoadObjs[beadPlateRoadObjs.Count - 1];
        beadPlateRoadObjs.RemoveAt(beadPlateRoadObjs.Count - 1);
        Destroy(beadPlateRoadObj);

        if (bigRoadLongDragonIndex != int.MinValue)
        {
            bigRoadObjs[bigRoadLongDragonIndex].GetComponent<BigRoad>().ResetData();
        }
        else
        {
            if (bigRoadIndex != int.MinValue)
            {
                bigRoadObjs[bigRoadIndex].GetComponent<BigRoad>().ResetData();
            }
        }

        for (int i = 0; i < 3; i++)
        {
            if (bottomRoadLongDragonIndex[i] != int.MinValue)
            {
                bottomRoadObjs[i][bottomRoadLongDragonIndex[i]].GetComponent<Image>().color = Color.clear;
            }
            else
            {
                if (bottomRoadIndex[i] != int.MinValue)
                {
                    bottomRoadObjs[i][bottomRoadIndex[i]].GetComponent<Image>().color = Color.clear;
                }
            }
        }

        // Example: columns [[B,B],[P]]. The last column holds one entry, so the entry is popped
        // and the empty column removed, leaving [[B,B]].
        var lastColumnIndex = bigRoadData.Count;
        var lastDataIndex = bigRoadData[lastColumnIndex - 1].Count;
        bigRoadData[lastColumnIndex - 1].RemoveAt(lastDataIndex - 1);
        if (lastDataIndex == 1)
        {
            bigRoadData.RemoveAt(lastColumnIndex - 1);
        }

        // Bottom roads with no data yet are skipped.
        for (int i = 0; i < 3; i++)
        {
            lastColumnIndex = bottomRoadData[i].Count;
            if (lastColumnIndex != 0)
            {
                lastDataIndex = bottomRoadData[i][lastColumnIndex - 1].Count;
                bottomRoadData[i][lastColumnIndex - 1].RemoveAt(lastDataIndex - 1);
                if (lastDataIndex == 1)
                {
                    bottomRoadData[i].RemoveAt(lastColumnIndex - 1);
                }
            }
        }
    }

    #region BeadRoadForm Function

    /// <summary>
    /// Adds one bead plate cell per hand, in order. Past 60 cells it only logs a warning; nothing
    /// is capped.
    /// </summary>
    private void WriteBeadPlateRoad(CardBet[] bets, bool isAskRoad = false)
    {
        var beadPlateRoadObj = beadPlateRoadForm.ExAddChild(beadPlateRoadPrefab);
        beadPlateRoadObj.GetComponent<BeadPlateRoad>().SetData(bets, isAskRoad);
        beadPlateRoadObjs.Add(beadPlateRoadObj);
        if (beadPlateRoadObjs.Count > 60) DebugEx.LogWarning("珠盤路的數量超過60個了!!!!!");
    }

    /// <summary>
    /// The first region picks and draws the grid cell; the second appends the result to
    /// bigRoadData. Placement runs before that update, so GetLastData here returns the previous
    /// win.
    /// </summary>
    private void WriteBigRoad(CardBet[] bets, bool isAskRoad = false)
    {
        #region 給予遊戲回來的資料大路所放置的正確index

        // A tie raises the tie count on the newest cell. Ties before any win go on cell 0, which
        // stays not dirty, so the first win is drawn there too.
        if (bets[0] == CardBet.Tie)
        {
            if (bigRoadIndex == int.MinValue)
            {
                bigRoadIndex = 0;
                bigRoadObjs[bigRoadIndex].GetComponent<BigRoad>().AddTie();
            }
            else
            {
                if (bigRoadLongDragonIndex != int.MinValue)
                {
                    bigRoadObjs[bigRoadLongDragonIndex].GetComponent<BigRoad>().AddTie();
                }
                else
                {
                    bigRoadObjs[bigRoadIndex].GetComponent<BigRoad>().AddTie();
                }
            }
        }
        else if (bets[0] == CardBet.BankerWin || bets[0] == CardBet.PlayerWin)
        {
            if (bigRoadIndex == int.MinValue)
            {
                bigRoadIndex = 0;
                bigRoadObjs[bigRoadIndex].GetComponent<BigRoad>().SetData(bets, isAskRoad);
            }
            else if (bigRoadIndex == 0 && !bigRoadObjs[0].GetComponent<BigRoad>().IsDirty)
            {
                // Cell 0 holds no win yet, as after opening ties, so the win is drawn there. This
                // is tested before GetLastData, which needs bigRoadData to be non-empty.
                bigRoadObjs[0].GetComponent<BigRoad>().SetData(bets, isAskRoad);
            }
            else if (bets[0] == GetLastData(bigRoadData))
            {
                // Same result as the last win: extend the streak downwards, or rightwards once it
                // has turned.
                if (bigRoadLongDragonIndex == int.MinValue)
                {
                    bigRoadIndex++;

                    if (!CheckIndex(bigRoadObjs, ref bigRoadIndex, ref bigRoadLongDragonIndex))
                    {
                        RemoveBigRoadFirstCol();
                    }

                    // Example: column 0 is full at indices 0–5. The next same result makes the
                    // index 6, which is row 0 of the next column. It steps back to 5 and the
                    // dragon goes to 11, then 17, 23 and so on. An occupied cell below turns the
                    // streak the same way.
                    if (bigRoadObjs[bigRoadIndex].GetComponent<BigRoad>().IsDirty || bigRoadIndex % 6 == 0)
                    {
                        bigRoadIndex--;
                        bigRoadLongDragonIndex = bigRoadIndex + 6;
                        if (!CheckIndex(bigRoadObjs, ref bigRoadIndex, ref bigRoadLongDragonIndex))
                        {
                            RemoveBigRoadFirstCol();
                        }

                        bigRoadObjs[bigRoadLongDragonIndex].GetComponent<BigRoad>().SetData(bets, isAskRoad);
                    }
                    else
                    {
                        bigRoadObjs[bigRoadIndex].GetComponent<BigRoad>().SetData(bets, isAskRoad);
                    }
                }
                else if (bigRoadLongDragonIndex != int.MinValue)
                {
                    // Once turned, the streak moves one column right on the same row for each
                    // hand.
                    bigRoadLongDragonIndex += 6;

                    if (!CheckIndex(bigRoadObjs, ref bigRoadIndex, ref bigRoadLongDragonIndex))
                    {
                        RemoveBigRoadFirstCol();
                    }
                    
                    bigRoadObjs[bigRoadLongDragonIndex].GetComponent<BigRoad>().SetData(bets, isAskRoad);
                }
            }
            else if (bets[0] != GetLastData(bigRoadData))
            {
                // Jump to row 0 of the next column: index 3 gives a = 3 and lands on 6, and index
                // 0 gives a = 6 and also lands on 6. The column is counted from the turning cell,
                // not from the dragon's tail.
                var a = 6 - bigRoadIndex % 6;
                bigRoadIndex += a;

                while (bigRoadIndex < 0)
                {
                    bigRoadIndex += 6;
                }

                if (!CheckIndex(bigRoadObjs, ref bigRoadIndex, ref bigRoadLongDragonIndex))
                {
                    RemoveBigRoadFirstCol();
                }

                // If row 0 there is taken, for example by an earlier streak that turned right,
                // move one column right until a free cell is found, scrolling the grid when it
                // runs out.
                while (bigRoadObjs[bigRoadIndex].GetComponent<BigRoad>().IsDirty)
                {
                    bigRoadIndex += 6;

                    if (bigRoadIndex > bigRoadObjs.Count - 1)
                    {
                        if (!CheckIndex(bigRoadObjs, ref bigRoadIndex, ref bigRoadLongDragonIndex))
                        {
                            RemoveBigRoadFirstCol();
                        }
                    }
                }

                bigRoadObjs[bigRoadIndex].GetComponent<BigRoad>().SetData(bets, isAskRoad);

                // A new column ends any dragon.
                bigRoadLongDragonIndex = int.MinValue;
            }
        }

        #endregion

        #region 記錄大路的顏色state

        // Only wins are recorded. Example: with data [[B,B]], a PlayerWin adds column [P], raises
        // bigRoadColumnIndex to 1 and sets isNewBigRoadColumn.
        if (bets[0] == CardBet.BankerWin || bets[0] == CardBet.PlayerWin)
        {
            if (bigRoadData.Count == 0)
            {
                isNewBigRoadColumn = false;
                AddNewItemInNewColumn(bigRoadData, bets[0]);
                bigRoadColumnIndex++;
            }
            else
            {
                // Reset first, so a win that continues the column leaves it false.
                isNewBigRoadColumn = false;
                if (bets[0] != GetLastData(bigRoadData))
                {
                    AddNewColumn(bigRoadData);
                    bigRoadColumnIndex++;
                    isNewBigRoadColumn = true;
                }

                AddNewItem(bigRoadData, bets[0]);
            }
        }

        #endregion
    }

    /// <summary>
    /// Derives this road's Red/Blue entry from bigRoadData and places it with WriteBigRoad's
    /// down-then-right rules. Any cell whose color is not exactly Color.clear counts as occupied,
    /// including hidden ask-road marks, which keep their tint with zero alpha. Finally the entry is
    /// appended to bottomRoadData.
    /// </summary>
    private void WriteBottomRoad(BottomRoad road, bool isAskRoad = false)
    {
        var roadColor = RoadColor.none;

        #region 取得大眼仔路或小路或蟑螂路的顏色state (Red or Blue)

        // A new big road column compares the previous column with an earlier one. A continued
        // column compares the current column with the one offset columns back.
        if (isNewBigRoadColumn)
        {
            roadColor = NewColumnCompare((int) road + 2);
        }
        else
        {
            roadColor = SameColumnCompare((int) road + 1);
        }

        // Too few big road columns for this road, so nothing is drawn or recorded.
        if (roadColor == RoadColor.none)
            return;

        #endregion

        #region 根據不同顏色state(Red or Blue)給予在底部路正確的index,及資料也正確記錄。

        if (bottomRoadIndex[(int) road] == int.MinValue)
        {
            bottomRoadIndex[(int) road] = 0;
            SetBottomRoadObj(road, roadColor,isAskRoad);
        }
        else
        {
            // The same color as the previous entry continues the run. These steps mirror
            // WriteBigRoad, using this road's slots in bottomRoadIndex and
            // bottomRoadLongDragonIndex.
            if (roadColor == GetLastData(bottomRoadData[(int) road]))
            {
                if (bottomRoadLongDragonIndex[(int) road] == int.MinValue)
                {
                    bottomRoadIndex[(int) road]++;

                    if (!CheckIndex(bottomRoadObjs[(int) road], ref bottomRoadIndex[(int) road],
                        ref bottomRoadLongDragonIndex[(int) road]))
                    {
                        RemoveBottomRoadFirstCol(road);
                    }

                    // Occupied below, or wrapped to row 0 of the next column: step back and turn
                    // right along the same row.
                    if (bottomRoadObjs[(int) road][bottomRoadIndex[(int) road]].GetComponent<Image>().color != Color.clear ||
                        bottomRoadIndex[(int)road] % 6 == 0)
                    {
                        bottomRoadIndex[(int) road]--;
                        bottomRoadLongDragonIndex[(int) road] = bottomRoadIndex[(int) road] + 6;

                        if (!CheckIndex(bottomRoadObjs[(int) road], ref bottomRoadIndex[(int) road],
                            ref bottomRoadLongDragonIndex[(int) road]))
                        {
                            RemoveBottomRoadFirstCol(road);
                        }

                        SetBottomRoadObj(road, roadColor,isAskRoad);
                    }
                    else
                    {
                        SetBottomRoadObj(road, roadColor,isAskRoad);
                    }
                }
                else if (bottomRoadLongDragonIndex[(int) road] != int.MinValue)
                {
                    bottomRoadLongDragonIndex[(int) road] += 6;

                    if (!CheckIndex(bottomRoadObjs[(int) road], ref bottomRoadIndex[(int) road],
                        ref bottomRoadLongDragonIndex[(int) road]))
                    {
                        RemoveBottomRoadFirstCol(road);
                    }

                    SetBottomRoadObj(road, roadColor,isAskRoad);
                }
            }
            else if (roadColor != GetLastData(bottomRoadData[(int) road]))
            {
                // A different color starts a new column at row 0, skipping right past any occupied
                // top cells.
                var a = 6 - bottomRoadIndex[(int) road] % 6;
                bottomRoadIndex[(int) road] += a;

                while (bottomRoadIndex[(int) road] < 0)
                {
                    bottomRoadIndex[(int) road] += 6;
                }

                if (!CheckIndex(bottomRoadObjs[(int) road], ref bottomRoadIndex[(int) road],
                    ref bottomRoadLongDragonIndex[(int) road]))
                {
                    RemoveBottomRoadFirstCol(road);
                }

                while (bottomRoadObjs[(int) road][bottomRoadIndex[(int) road]].GetComponent<Image>().color != Color.clear)
                {
                    bottomRoadIndex[(int) road] += 6;

                    if (bottomRoadIndex[(int) road] > bottomRoadObjs[(int) road].Count - 1)
                    {
                        if (!CheckIndex(bottomRoadObjs[(int) road], ref bottomRoadIndex[(int) road],
                            ref bottomRoadLongDragonIndex[(int) road]))
                        {
                            RemoveBottomRoadFirstCol(road);
                        }
                    }
                }

                bottomRoadLongDragonIndex[(int) road] = int.MinValue;

                SetBottomRoadObj(road, roadColor,isAskRoad);
            }
        }

        // The entry is recorded after placement, so the GetLastData checks above compared against
        // the previous entry.
        if (bottomRoadData[(int) road].Count == 0)
        {
            AddNewItemInNewColumn(bottomRoadData[(int) road], roadColor);
        }
        else
        {
            if (roadColor != GetLastData(bottomRoadData[(int) road]))
            {
                AddNewColumn(bottomRoadData[(int) road]);
            }

            AddNewItem(bottomRoadData[(int) road], roadColor);
        }

        #endregion
    }

    /// <summary>
    ///     根據不同紅或藍state,在大眼路或小路或蟑螂路放上不同的顏色圖形
    /// </summary>
    private void SetBottomRoadObj(BottomRoad road, RoadColor roadColor, bool isAskRoad = false)
    {
        // Draws at the dragon cursor if set, else at the column cursor. The small road keeps a
        // white tint and takes the red or blue solid circle sprite. The big eye and cockroach
        // roads are tinted red or blue and take the donut or slash sprite. Ask-road marks get zero
        // alpha but keep their RGB, so they still count as occupied.
        Image img;

        var obj = bottomRoadLongDragonIndex[(int) road] == int.MinValue ? bottomRoadIndex[(int) road] : bottomRoadLongDragonIndex[(int) road];
        img = bottomRoadObjs[(int) road][obj].GetComponent<Image>();

        if (roadColor == RoadColor.Blue)
        {
            if (road == BottomRoad.smallRoad)
            {
                img.color = Color.white;
                img.sprite = solidCircle_blue.sprite;
            }
            else
            {
                img.color = blue;
            }
        }
        else if (roadColor == RoadColor.Red)
        {
            if (road == BottomRoad.smallRoad)
            {
                img.color = Color.white;
                img.sprite = solidCircle_red.sprite;
            }
            else
            {
                img.color = red;
            }
        }

        if (isAskRoad)
        {
            var tempColor = img.color;
            tempColor.a = 0;
            img.color = tempColor;
        }
        
        switch (road)
        {
            case BottomRoad.bigEyeRoad:
                img.sprite = donutCircle.sprite;
                break;
            case BottomRoad.cockroachRoad:
                img.sprite = slash.sprite;
                break;
        }
    }

    #endregion

    /// <summary>
    /// Empties every road: bead plate cells are destroyed, big road cells reset, bottom cells made
    /// transparent, and all data and cursors set back to their start values. The grid cells are
    /// kept, so Initialize is not needed again. Clearing isAskingRoad makes a pending AskRoad skip
    /// its undo.
    /// </summary>
    public void Clear()
    {
        foreach (Transform i in beadPlateRoadForm.transform)
        {
            Destroy(i.gameObject);
        }

        beadPlateRoadObjs.Clear();

        isAskingRoad = false;

        var bigRoads = bigRoadForm.GetComponentsInChildren<BigRoad>();
        foreach (var bigRoad in bigRoads)
        {
            bigRoad.ResetData();
        }

        bigRoadColumnIndex = -1;
        bigRoadData.Clear();
        bigRoadIndex = int.MinValue;
        bigRoadLongDragonIndex = int.MinValue;
        
        for (int i = 0; i < 3; i++)
        {
            foreach (Transform j in bottomRoadForm[i].transform)
            {
                j.GetComponent<Image>().color = Color.clear;
            }

            bottomRoadData[i].Clear();
            bottomRoadIndex[i] = int.MinValue;
            bottomRoadLongDragonIndex[i] = int.MinValue;
        }
    }

    #region sort Function

    /// <summary>
    ///     大路,大眼路,小路,蟑螂路的底層list<br />
    ///     資料塞完會檢查index是否合理,不合理會回傳false,且存新的List已不是累加至最底端,須從Column0開始重新存
    /// </summary>
    private bool CheckIndex(List<GameObject> list, ref int index, ref int longDragonIndex)
    {
        // Keeps writes out of the last grid column. With 216 cells, any cursor above 209 moves
        // both cursors back one column and returns false. The caller must then drop the first
        // column so the cells shift under the adjusted cursors. Example: a dragon at 209 + 6 = 215
        // becomes 209. int.MinValue cursors pass and are left unchanged.
        if (index > list.Count - 7 || longDragonIndex > list.Count - 7)
        {
            index = index - 6;

            if (longDragonIndex != int.MinValue)
            {
                longDragonIndex = longDragonIndex - 6;
            }

            return false;
        }

        return true;
    }

    /// <summary>
    /// Scrolls the big road by one column. The first six cells are destroyed, six new ones appended
    /// and the first six list entries removed, so the list keeps 216 entries and each index drops
    /// by 6.
    /// </summary>
    private void RemoveBigRoadFirstCol()
    {
        for (int i = 0; i < 6; i++)
        {
            Destroy(bigRoadObjs[i]);
            var go = bigRoadForm.ExAddChild(bigRoadPrefab);
            bigRoadObjs.Add(go);
        }

        bigRoadObjs.RemoveRange(0, 6);
    }

    /// <summary>
    /// The same scroll for one bottom road; the new cells are Color.clear, so they count as free.
    /// </summary>
    private void RemoveBottomRoadFirstCol(BottomRoad road)
    {
        for (int i = 0; i < 6; i++)
        {
            Destroy(bottomRoadObjs[(int) road][i]);
            var go = new GameObject(road.ToString(), typeof(RectTransform), typeof(Image));
            go.GetComponent<Image>().color = Color.clear;
            go.transform.SetParent(bottomRoadForm[(int) road].transform);
            bottomRoadObjs[(int) road].Add(go);
        }

        bottomRoadObjs[(int) road].RemoveRange(0, 6);
    }

    #endregion

    #region ListFunc

    /// <summary>
    /// Returns the newest column's last entry; the list and that column must both be non-empty.
    /// </summary>
    private T GetLastData<T>(List<List<T>> list)
    {
        return list[list.Count - 1][list[list.Count - 1].Count - 1];
    }

    private void AddNewColumn<T>(List<List<T>> list)
    {
        list.Add(new List<T>());
    }

    private void AddNewItem<T>(List<List<T>> list, T t)
    {
        list[list.Count - 1].Add(t);
    }

    /// <summary>
    /// Starts the first column with one entry.
    /// </summary>
    private void AddNewItemInNewColumn<T>(List<List<T>> list, T t)
    {
        AddNewColumn(list);
        AddNewItem(list, t);
    }

    #endregion

    #region RoadStateCompare Function

    /// <summary>
    ///     同一欄時的Road Compare Function
    /// </summary>
    private RoadColor SameColumnCompare(int offset)
    {
        // Within a column, Blue when the current column is exactly one longer than the column
        // offset back, otherwise Red. For the big eye road (offset 1), lengths [2,3] give Blue,
        // while [2,4] or [3,3] give Red. It needs more than offset columns, else it returns none.
        if (bigRoadData.Count <= offset)
            return RoadColor.none;

        if (bigRoadData[bigRoadColumnIndex].Count == bigRoadData[bigRoadColumnIndex - offset].Count + 1)
            return RoadColor.Blue;

        return RoadColor.Red;
    }

    /// <summary>
    ///     換新欄時的Road Compare Function
    /// </summary>
    private RoadColor NewColumnCompare(int offset)
    {
        // On a new column, compares the previous column with the one offset columns back: Red when
        // they are the same length, otherwise Blue. For the big eye road (offset 2), lengths
        // [3,3,1] give Red and [2,3,1] give Blue.
        if (bigRoadData.Count <= offset)
            return RoadColor.none;

        if (bigRoadData[bigRoadColumnIndex - 1].Count == bigRoadData[bigRoadColumnIndex - offset].Count)
            return RoadColor.Red;
        return RoadColor.Blue;
    }

    #endregion
}
