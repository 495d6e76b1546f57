/*
 * Holds static player counters and a death flag that persist across scenes; Reset zeroes both
 * counters and clears IsDie.
 */
using UnityEngine;

public static class PlayerInfo {
	static private int giet;
	static private bool isDie;
	static private int phathien = 0;

	static public int PhatHien
	{
		get
		{
			return phathien;
		}
		set
		{
			phathien = value;
		}
	}

	static public int Giet
	{
		get
		{
			return giet;
		}
		set
		{
			giet = value;
		}
	}

	static public bool IsDie
	{
		get
		{
			return isDie;
		}
		set
		{
			isDie = value;
		}
	}

	static public void Reset()
	{
		PhatHien = 0;
		Giet = 0;
		IsDie = false;
	}
}
