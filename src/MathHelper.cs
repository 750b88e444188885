using System;
using UnityEngine;

public static class MathHelper
{
	public const int INT_ZERO = 0;
	public const int INT_ONE = 1;
	public const float FLOAT_ZERO = 0f;
	public const float TWO_F = 2f;

	public static readonly Vector2 VECTOR2_ZERO = Vector2.zero;
	public static readonly Vector2 VECTOR2_RIGHT = Vector2.right;
	public static readonly Vector3 VECTOR3_ZERO = Vector3.zero;
	public static readonly Vector3 VECTOR3_ONE = Vector3.one;
	public static readonly Quaternion QUATERNION_IDENTITY = Quaternion.identity;

	public static int round_to_multiple(float value, int multiple)
	{
		if (multiple <= 0)
		{
			return Mathf.RoundToInt(value);
		}
		return Mathf.RoundToInt(value / multiple) * multiple;
	}

	public static int ceil_to_multiple(float value, int multiple)
	{
		if (multiple <= 0)
		{
			return Mathf.CeilToInt(value);
		}
		return Mathf.CeilToInt(value / multiple) * multiple;
	}

	public static bool within_inclusive(float value, float min, float max)
	{
		return value >= min && value <= max;
	}

	public static bool approximately(Vector2 a, Vector2 b)
	{
		return Mathf.Approximately(a.x, b.x) && Mathf.Approximately(a.y, b.y);
	}

	public static bool approximately(Vector3 a, Vector3 b)
	{
		return Mathf.Approximately(a.x, b.x) && Mathf.Approximately(a.y, b.y) && Mathf.Approximately(a.z, b.z);
	}

	public static void abs(ref Vector3 value)
	{
		value.x = Mathf.Abs(value.x);
		value.y = Mathf.Abs(value.y);
		value.z = Mathf.Abs(value.z);
	}

	/// <summary>
	/// Moves the point by a random offset of up to amount on each axis.
	/// </summary>
	public static void jitter(ref Vector3 point, Vector3 amount)
	{
		point.x += UnityEngine.Random.Range(-amount.x, amount.x);
		point.y += UnityEngine.Random.Range(-amount.y, amount.y);
		point.z += UnityEngine.Random.Range(-amount.z, amount.z);
	}

	/// <summary>
	/// The given time of day on or before the date: the same day if the date is past that time, else the day before.
	/// </summary>
	public static DateTime floor_to_time(DateTime date, int hour, int minute, int second)
	{
		DateTime result = new DateTime(date.Year, date.Month, date.Day, hour, minute, second, date.Kind);
		if (result > date)
		{
			result = result.AddDays(-1);
		}
		return result;
	}
}
