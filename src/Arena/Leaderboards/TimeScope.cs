/*
 * Three values counted from 0; an unset field of this type holds AllTime.
 */
using System;

namespace Arena.Leaderboards
{
	public enum TimeScope
	{
		AllTime,
		Week,
		Day
	}
}
