/// <summary>
/// Nests the enums for the three levels and for UI completion events.
/// </summary>
public class GameEnum
{
	public enum LevelEnum
	{
		Level1,
		Level2,
		Level3
	}

	public enum UIEventEnum
	{
		AudioSwapComplete
	}
}
