/// <summary>
/// Serializable record of a level's name, filter step, sound and completion.
/// </summary>
[System.Serializable]
public class SerializedLevel
{
	public GameEnum.LevelEnum Name;
	public int FilterStep;
	public bool IsSoundOn;
	public bool IsCompleted;
}
