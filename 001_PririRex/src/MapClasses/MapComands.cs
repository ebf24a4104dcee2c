/*
 * Enumerations for map commands, segment markers, path kinds and map transition directions.
 */
namespace PririRex.MapClasses
{
	/// <summary>
	/// Implicit values run from 0 in declaration order, so inserting or reordering a member shifts
	/// the number of every later member.
	/// </summary>
	public enum MapComands
	{
		Fog,
		Mote,
		Leaf,
		Snow,
		Monster,
		MakeBucket,
		AddBucket,
		IfNotBucketGoto,
		Wait,
		SetFlag,
		IfTrueGoto,
		IfFalseGoto,
		SetGlobalFlag,
		IfGlobalTrueGoto,
		IfGlobalFalseGoto,
		Stop,
		Tag,
		SetLeftExit,
		SetLeftEntrance,
		SetRightExit,
		SetRightEntrance,
		SetIntroEntrance,
		SetUpLeftExit,
		SetUpRightExit,
		SetDownExit,
		SetDownEntrance,
		SetUpRightEntrance,
		SetUpLeftEntrance,
		SetWaterLevel,
		SetFilterType,
		SetGlowLevel,
		AddCacheItem,
		SpawnCacheItem,
		AddItem,
		AddPlatform,
		AddPath,
		SetBackground,
		AddRandomDrops,
		SetDownMinimum,
		ActivateItem,
		AddViewable,
		AddInfoViewable,
		LevelComplete,
		IsComplete,
		CheckPoint,
		AddLenny,
		TheMusic,
		SetName,
		SetParTime
	};

	public enum SegmentFlags
	{
		/// <summary>
		/// Later members count up by one (Torch 1, Spike 2, Door 3), so they are not bit values and
		/// cannot be combined.
		/// </summary>
		None=0,
		Torch,
		Spike,
		Door,
		FirePit,
		ThornesTop,
		ThornesSide,
		RedBarrierH,
		BlueBarrierH,
		YellowBarrierH,
		RedBarrierV,
		BlueBarrierV,
		YellowBarrierV
	};

	enum MapPathFlags
	{
		Platform,
		Npc
	};

	public enum TransitionDirection
	{
		/// <summary>
		/// With None at -1, Left takes 0 and Down 5.
		/// </summary>
		None=-1,
		Left,
		Right,
		Intro,
		UpLeft,
		UpRight,
		Down
	};


}
