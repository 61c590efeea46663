using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Reflection helpers: calls by name, property copies between settings records, and the
/// conversions of text attributes into enums, vectors and colours.
/// </summary>
public class MyRefretion
{
	const BindingFlags ANY = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance | BindingFlags.FlattenHierarchy;

	/// <summary>Calls the method of T by name (static when owner is null) and returns its result as T.</summary>
	public static T MethodInvoke<T>(string method, T owner, object[] args)
	{
		MethodInfo mi = typeof(T).GetMethod(method, ANY);
		if (mi == null) return default(T);
		return (T)mi.Invoke(owner, args);
	}

	/// <summary>Calls the method of the given type by name on the instance (static when null).</summary>
	public static object MethodInvoke<T>(Type type, string method, T instance, object[] args)
	{
		MethodInfo mi = type.GetMethod(method, ANY);
		return mi != null ? mi.Invoke(instance, args) : null;
	}

	public static PropertyInfo GetProperty<T>(T obj, string name)
	{
		return typeof(T).GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
	}

	/// <summary>Copies every readable property of from into the writable property of the same name of to.</summary>
	public static void convertRefrection<T1, T2>(ref T1 to, T2 from)
	{
		if (from == null) return;
		object boxed = to;
		foreach (PropertyInfo src in from.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)) {
			PropertyInfo dst = typeof(T1).GetProperty(src.Name, BindingFlags.Public | BindingFlags.Instance);
			if (dst == null || !dst.CanWrite || !src.CanRead || src.GetIndexParameters().Length > 0) continue;
			object value = src.GetValue(from, null);
			if (value == null) continue;
			if (!dst.PropertyType.IsAssignableFrom(value.GetType())) value = convertValue(value.ToString(), dst.PropertyType);
			dst.SetValue(boxed, value, null);
		}
		to = (T1)boxed;
	}

	public static T createInstance<T>(string typename, object[] args)
	{
		return (T)Activator.CreateInstance(Type.GetType(typename), args);
	}

	public static T parseEnum<T>(string value)
	{
		return (T)Enum.Parse(typeof(T), value.Trim(), true);
	}

	static float[] floats(string value)
	{
		string[] parts = value.Trim('(', ')', ' ').Split(',');
		return Array.ConvertAll(parts, c => float.Parse(c.Trim(), CultureInfo.InvariantCulture));
	}

	public static Vector3 convertVector3(string value)
	{
		float[] f = floats(value);
		return new Vector3(f[0], f.Length > 1 ? f[1] : 0, f.Length > 2 ? f[2] : 0);
	}

	public static Vector4 convertVector4(string value)
	{
		float[] f = floats(value);
		return new Vector4(f[0], f.Length > 1 ? f[1] : 0, f.Length > 2 ? f[2] : 0, f.Length > 3 ? f[3] : 0);
	}

	public static Color convertColor(string value)
	{
		float[] f = floats(value);
		return new Color(f[0], f[1], f[2], f.Length > 3 ? f[3] : 1);
	}

	public static UITweener.Method convertUITweenerMethod(string value)
	{
		return parseEnum<UITweener.Method>(value);
	}

	public static iTween.EaseType convertiTweenEaseType(string value)
	{
		return parseEnum<iTween.EaseType>(value);
	}

	/// <summary>Turns an attribute text into a value of the given type.</summary>
	public static object convertValue(string value, Type type)
	{
		if (type == typeof(string)) return value;
		if (type == typeof(Vector3)) return convertVector3(value);
		if (type == typeof(Vector4)) return convertVector4(value);
		if (type == typeof(Color)) return convertColor(value);
		if (type.IsEnum) return Enum.Parse(type, value.Trim(), true);
		if (type == typeof(bool)) return value.Trim() == "1" || value.Trim().ToLower() == "true";
		return Convert.ChangeType(value.Trim(), type, CultureInfo.InvariantCulture);
	}
}
