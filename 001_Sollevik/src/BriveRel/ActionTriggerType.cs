/*
 * Enums for action triggers: fire once or on a timer, how their time is shown, and comparison
 * conditions.
 */
namespace BriveRel
{
	public enum ActionTriggerType
	{
		Single,
		Timer
	}

	public enum ActionTriggerDataType
	{
	}

	public enum ActionTriggerDispType
	{
		None,
		Zero,
		TimeMinute,
		TimeHour
	}

	public enum ActionTriggerConditions
	{
		None,
		Random,
		Equal,
		Greator,
		Less,
		NotEqual
	}
}
