using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Shared helpers: bit flags, rounding and vector maths, values kept scrambled in memory, and the
/// queue waits on locations.
/// </summary>
public class Utility
{
	//------------------------ flags
	public static void setFLAG(ref uint flag, uint bit)	{ flag = bit; }
	public static void orFLAG(ref uint flag, uint bit)	{ flag |= bit; }
	public static void clrFLAG(ref uint flag, uint bit)	{ flag &= ~bit; }
	public static bool tstFLAG(uint flag, uint bit)		{ return (flag & bit) != 0; }
	public static uint tstFLAG2(uint flag, uint bit)	{ return flag & bit; }

	//------------------------ numbers
	/// <summary>A rating is given in percent: 50 gives 0.5.</summary>
	public static float ToRatingCast(int rate)	{ return rate / 100.0f; }
	public static float ToRatingCast(float rate)	{ return rate / 100.0f; }

	public static float Round(float value, int digits = 0)
	{
		return (float)Math.Round(value, digits, MidpointRounding.AwayFromZero);
	}

	public static int RoundToInt(float value)
	{
		return Mathf.RoundToInt(value);
	}

	/// <summary>Cuts the value down (towards zero) to the given number of decimals.</summary>
	public static double ToRoundDown(double value, int digits)
	{
		double scale = Math.Pow(10, digits);
		return Math.Truncate(value * scale) / scale;
	}

	public static bool TryParse<T>(string value, out T result) where T : struct
	{
		if (!string.IsNullOrEmpty(value) && Enum.TryParse<T>(value, true, out result) && Enum.IsDefined(typeof(T), result)) return true;
		result = default(T);
		return false;
	}

	//------------------------ vectors
	public static float Dot(Vector3 a, Vector3 b)	{ return Vector3.Dot(a, b); }

	/// <summary>Drops the float noise below 1/10000 from each component.</summary>
	public static Vector3 RealisticVector(Vector3 v)
	{
		return new Vector3((float)ToRoundDown(v.x, 4), (float)ToRoundDown(v.y, 4), (float)ToRoundDown(v.z, 4));
	}

	/// <summary>Distance on the ground plane (y ignored).</summary>
	public static float YZeroDistance(Vector3 a, Vector3 b)
	{
		a.y = 0; b.y = 0;
		return Vector3.Distance(a, b);
	}

	public class EaseCurve
	{
		Func<float, float> curve;
		EaseCurve(Func<float, float> f) { curve = f; }
		public float Get(float t) { t = Mathf.Clamp01(t); return curve(t); }

		public static readonly EaseCurve EaseIn = new EaseCurve(t => t * t);
		public static readonly EaseCurve EaseInOut = new EaseCurve(t => t < 0.5f ? 2 * t * t : 1 - 2 * (1 - t) * (1 - t));
	}

	//------------------------ values kept scrambled while held
	public class CryptInt
	{
		int key = UnityEngine.Random.Range(1, int.MaxValue);
		int value;
		public CryptInt(int param) { Param = param; }
		public int Param { get { return value ^ key; } set { this.value = value ^ key; } }
	}

	public class CryptFloat
	{
		int key = UnityEngine.Random.Range(1, int.MaxValue);
		int value;
		public CryptFloat(float param) { Param = param; }
		public float Param {
			get { return BitConverter.Int32BitsToSingle(value ^ key); }
			set { this.value = BitConverter.SingleToInt32Bits(value) ^ key; }
		}
	}

	//------------------------ checks
	/// <summary>True (and the message logged) when obj is missing.</summary>
	public static bool NullObjectCheck(UnityEngine.Object obj, string message)
	{
		if (obj == null) {
			Debug.LogError(message);
			return true;
		}
		return false;
	}

	//------------------------ queue waits
	/// <summary>Runs the action once every given location has finished loading.</summary>
	public static void LocationProgressQue(ILocationEntity[] locations, Action action)
	{
		string name = "Utility.LocationProgressQue." + action.GetHashCode();
		QueboxCollection.createQueboxAndAddQue(name, () => locations.All(c => c != null && c.isProgressFinish), action);
	}

	public static void LocationProgressQue(ILocationEntity a, ILocationEntity b, Action action)
	{
		LocationProgressQue(new ILocationEntity[] { a, b }, action);
	}

	/// <summary>Runs the action once the check passes, in the queue box of the given name.</summary>
	public static void ProgressQue(string name, Func<QueEntityStocker, bool> check, Action action)
	{
		QueboxCollection.createQuebox(name, check).Add(new QueEntity_Default(action));
	}
}
