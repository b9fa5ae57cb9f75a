/*
 * Holds the player's individual and push mail lists and exposes their counts and items by index.
 * The static Event is recreated with each instance.
 */
namespace Common.Data {
using Engine.GameDatas;
using UniRx;
using System.Collections.Generic;

public class UpdateMailEvent : BaseEvent<UpdateMailType> { }

public class MailData : IGameDatas {
	
	public static UpdateMailEvent Event { get; private set; }

	private List<IndividualMailStruct> _individuals;
	private List<PushMailStruct> _pushs;

	public MailData() {
		Event = new UpdateMailEvent();
		_individuals = new List<IndividualMailStruct>();
		_pushs = new List<PushMailStruct>();
	}

	public void Clear () {
		_individuals.Clear();
		_pushs.Clear();
	}
	
	#region Individual
	public int GetIndividualMailCount() {
		return _individuals.Count;
	}

	/// <summary>
	/// The index must be below GetIndividualMailCount; otherwise the list indexer throws
	/// ArgumentOutOfRangeException.
	/// </summary>
	public IndividualMailStruct GetIndividualMail(int index) {
		return _individuals[index];
	}
	#endregion

	#region Push
	public int GetPushMailCount() {
		return _pushs.Count;
	}

	public PushMailStruct GetPushMail(int index) {
		return _pushs[index];
	}
	#endregion
}
}
