/*
 * Replays a recorded ball path on a ball without physics while the wheel spins from angle zero.
 * Play and PlayLastRecord pick a record, start the roller, reset the position index and spawn the
 * ball. After that, Update maps elapsed time to a position, or FixedUpdate steps one position
 * every interval+1 physics ticks, depending on type. Playback ends at the record's position count.
 */
using Roulette;
using UnityEngine;

/// <summary>
/// 播放輪盤記錄
/// </summary>
public class RouletteRecordPlayer : MonoBehaviour
{
	[HeavyDutyInspector.Comment ("要用什麼方式播放記錄")]
	public RecordUpdateType type; //播放記錄的方式

	public RouletteRoller roller;

	[HeavyDutyInspector.HideConditional("type", (int)RecordUpdateType.Update)]
	public bool UseNormalize;

    [HeavyDutyInspector.HideConditional("type", 1)]
	public int interval; //FixedUpdate使用時要間隔幾幀位移一次
	int intervalCount; //計數幀數
	private const float timeStep = 0.02f; //0.02sec per step
	
	[SerializeField]bool isPlaying;
	float startTime; //播放開始時間
	int posIndex;  //最後播放到的位置
	int posCount; //位置的總數
	int dataIndex;  //要播放的資料Index

	[HeavyDutyInspector.Comment ("要播放的記錄Index")]
	public int    index; //要播放的索引
	[HeavyDutyInspector.Comment ("資料物件")]
	public RouletteRecordData recordData; //資料來源
	[HeavyDutyInspector.Comment ("沒有物理的球prefab")]
	public GameObject NoPhysicBallPrefab; //沒有物理功能的球
	[HeavyDutyInspector.Comment ("球的父物件")]
	public Transform   Parent; //放置球的父物件
	GameObject _ball; //產生的球物件

	[HeavyDutyInspector.Button ("Play the index Record","Play")]
	public bool button;

	[HeavyDutyInspector.Button ("Play last Record","PlayLastRecord")]
	public bool button2;

	void Update()
	{
		if (isPlaying && type == RecordUpdateType.Update)
		{
			PlayPosistionByNormalizedIndex();
		}
	}

	void FixedUpdate()
	{
		if (isPlaying && type == RecordUpdateType.FixedUpdate)
		{
			PlayPositionByFixedUpdata();
		}
	}

    /// <summary>
    /// 播放index上指定的record
    /// </summary>
    public void Play ()
    {
        roller.StartRotateWithStartAngle ();
        startTime = Time.time;
        dataIndex = index;
        posCount = recordData [dataIndex].positions.Count;
        posIndex = 0;
        isPlaying = true;
        _ball = Instantiate (NoPhysicBallPrefab, transform.position, Quaternion.identity, Parent);
    }

    /// <summary>
    /// 播放最後一個紀錄
    /// </summary>
    public void PlayLastRecord ()
    {
        roller.StartRotateWithStartAngle ();
        startTime = Time.time;
        // Picks the newest record, the last entry of datas.
        dataIndex = recordData.datas.Count - 1;

        posCount = recordData [dataIndex].positions.Count;
        posIndex = 0;
        isPlaying = true;
        _ball = Instantiate (NoPhysicBallPrefab, transform.position, Quaternion.identity, Parent);
    }

    void PlayPosistionByNormalizedIndex()
	{
		float deltaTime = Time.time - startTime;

		// Each recorded position lasts 0.04 seconds, shifted back one slot: after 0.1 seconds,
		// 0.1/0.04 − 1 = 1.5, which RoundToInt makes 2.
		posIndex = Mathf.RoundToInt(deltaTime / 0.04f - 1);
		Debug.Log (posIndex);
		if (posIndex < 0)
		{
			return;
		}

		// Only this timed path stops the roller when the record ends; in both modes the ball is
		// destroyed three seconds later.
		if (posIndex >= posCount)
		{
			isPlaying = false;
			roller.StopRotate ();
			Destroy (_ball,3f);
			return;
		}
		_ball.transform.localPosition = recordData [dataIndex].positions [posIndex]; 
	}

	void PlayPositionByFixedUpdata()
	{
		intervalCount++;
		// With interval 2, the counter reaches 3 on the third call, so one position is written
		// every third FixedUpdate.
		if (intervalCount > interval)
		{
			intervalCount = 0;
			// The post-increment writes the current position before advancing, so the last
			// position is shown before playback stops.
			_ball.transform.localPosition = recordData [dataIndex].positions [posIndex++];
			if (posIndex >= posCount)
			{
				isPlaying = false;
				Destroy (_ball,3f);
				return;
			}
		}
	}
}
