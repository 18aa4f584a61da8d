/*
 * Small helpers for the framework: angle trigonometry, random ints, a memory collection, deleting
 * and parenting GameObjects, sound volumes and text layout settings.
 */
using UnityEngine;

namespace Garrimex
{
	/// <summary>
	/// Angles run 0 to 65536 for one turn, so 0x4000 is a quarter turn.
	/// </summary>
	public static class Math
	{
		/// <summary>
		/// Turns the 65536-step angle into radians, so 0x4000, which is 16384 steps, times 2π/65536
		/// gives π/2.
		/// </summary>
		private const double TO_RAD = System.Math.PI * 2.0 / 65536.0;

		public static float Sin(float angle) { return (float)System.Math.Sin(angle * TO_RAD); }
		public static float Cos(float angle) { return (float)System.Math.Cos(angle * TO_RAD); }
		public static float Sqrt(float v) { return (float)System.Math.Sqrt(v); }
	}

	public static class Rand
	{
		/// <summary>0 up to max - 1.</summary>
		public static int Get(int max) { return UnityEngine.Random.Range(0, max); }
	}

	public static class Memory
	{
		public static void Clear() { System.GC.Collect(); }
	}

	public static class UnityEx
	{
		public static void Delete(GameObject obj)
		{
			// A null object skips Destroy; Unity's Destroy removes a live object at the end of the
			// frame.
			if (obj != null) { Object.Destroy(obj); }
		}

		public static void SetParent(this GameObject child, GameObject parent)
		{
			// A null parent moves the child to the scene root.
			child.transform.parent = parent == null ? null : parent.transform;
		}
	}

	public static class Se
	{
		public static float Volume = Define.SE_VOLUME;
	}

	public static class Bgm
	{
		public static float Volume = Define.BGM_VOLUME;
	}

	public class Text
	{
		/// <summary>How a text layer's string is set: size, alignment and edge.</summary>
		public class Environment
		{
			public int FontSize;
			public TextAlignment Align;
			/// <summary>
			/// Edge size and colour keep their default values until SetEdge is called.
			/// </summary>
			public float EdgeSize;
			public ColorEx EdgeColor;

			public Environment(int size, TextAlignment align)
			{
				FontSize = size;
				Align = align;
			}

			public Environment(int size, TextAlignment align, int a, int b, bool c) : this(size, align)
			{
			}

			public void SetEdge(float size, ColorEx color)
			{
				EdgeSize = size;
				EdgeColor = color;
			}
		}
	}
}
