/*
 * Converts a SerializedLevel to and from one string: name, filter step, sound flag and completed
 * flag, in that order, joined by semicolons. The parser reads fields by position, so both methods
 * must keep the same order.
 */
using UnityEngine;
using System;

public class GameSerializer 
{
	public static string GetSplitStringFromSerializedLevel (SerializedLevel value)
	{
		string output = string.Empty;

		string[] fields = new string[4] 
		{ 
			value.Name.ToString (), 
			value.FilterStep.ToString (), 
			value.IsSoundOn.ToString (), 
			value.IsCompleted.ToString () 
		};
		for( int i = 0; i <= fields.Length -1; i++ )
		{
			output += fields[i];
			// The separator goes only between fields, giving four fields and three semicolons,
			// e.g. "X;3;True;False".
			if( i != fields.Length -1 )
			{
				output+= ";";   
			}
		}
		return output;
	}

	public static SerializedLevel GetSerializedLevelFromSplitString (string value)
	{
		string[] fields = value.Split(';');
		
		// Enum.Parse ignores case. A string with fewer than four fields throws
		// IndexOutOfRangeException, and an unknown name or non-numeric step throws.
		SerializedLevel output = new SerializedLevel 
		{
			Name =			(GameEnum.LevelEnum) Enum.Parse(typeof(GameEnum.LevelEnum), fields[0], true),
			FilterStep =			Convert.ToInt32(fields[1]),
			IsSoundOn =		Convert.ToBoolean (fields[2]),
			IsCompleted =	Convert.ToBoolean (fields[3])
		};

		return output;
	}

}
