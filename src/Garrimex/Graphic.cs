using System.Collections.Generic;
using UnityEngine;

namespace Garrimex
{
	/// <summary>
	/// Render layers, drawn in this order. The values double as Unity layer numbers.
	/// </summary>
	public enum Layer
	{
		DEFAULT,
		BACK,
		MAIN,
		ICON,
		FRONT,
		DIALOG,
		LOADER,
	}

	public enum Flip
	{
		NORMAL,
		H,
		V,
		HV,
	}

	public enum Attribute
	{
		NORMAL,
		MONOCHROME,
	}

	/// <summary>
	/// Something drawn this frame: Disp queues it on the current layer, and the frame's end draws
	/// the queue layer by layer.
	/// </summary>
	public abstract class DrawObject
	{
		public abstract void Draw();

		public void Disp()
		{
			Graphic.Queue(this);
		}

		protected void SetMaterial(Material mat, int pass)
		{
		}

		protected void SetMaterial(Material mat, Texture tex, int pass)
		{
		}

		protected void SetMaterialLine(Material mat, int pass)
		{
		}
	}

	public static class Graphic
	{
		public static Material MatColor = new Material();

		private static Layer layer_ = Layer.MAIN;
		private static readonly HashSet<Layer> created_ = new HashSet<Layer>();
		private static List<KeyValuePair<Layer, DrawObject>> queue_ = new List<KeyValuePair<Layer, DrawObject>>();

		/// <summary>What the last frame drew, in drawing order.</summary>
		public static List<KeyValuePair<Layer, DrawObject>> Drawn { get; private set; } = new List<KeyValuePair<Layer, DrawObject>>();

		public static void CreateLayer(Layer layer, int depth, CameraClearFlags flags, bool ortho)
		{
			created_.Add(layer);
		}

		public static void DeleteLayer(Layer layer)
		{
			created_.Remove(layer);
		}

		public static void SetLayer(Layer layer)
		{
			layer_ = layer;
		}

		/// <summary>Drops what was queued and not drawn yet.</summary>
		public static void Clear()
		{
			queue_.Clear();
		}

		internal static void Queue(DrawObject obj)
		{
			queue_.Add(new KeyValuePair<Layer, DrawObject>(layer_, obj));
		}

		/// <summary>The frame's end: draws the queue by layer, keeping the order within a layer.</summary>
		internal static void Draw()
		{
			var list = new List<KeyValuePair<Layer, DrawObject>>();
			for (var l = Layer.DEFAULT; l <= Layer.LOADER; l++)
			{
				foreach (var kv in queue_) { if (kv.Key == l) { list.Add(kv); } }
			}
			foreach (var kv in list) { kv.Value.Draw(); }
			Drawn = list;
			queue_ = new List<KeyValuePair<Layer, DrawObject>>();
		}
	}

	/// <summary>
	/// Sprites drawn straight away; the engine stand-in shows nothing.
	/// </summary>
	public static class Sprite
	{
		public static void Disp(Atlas.Texture tex, ref Position4 pos, ColorEx col, Attribute attr)
		{
			Disp(tex, ref pos, ref tex.Uv, col, attr);
		}

		public static void Disp(Atlas.Texture tex, ref Position4 pos, ref Position4 uv, ColorEx col, Attribute attr)
		{
			GL.Color(col);
			GL.Vertex3(pos.X0, pos.Y0, 0);
			GL.Vertex3(pos.X1, pos.Y1, 0);
			GL.Vertex3(pos.X2, pos.Y2, 0);
			GL.Vertex3(pos.X3, pos.Y3, 0);
		}

		public static void Disp(Texture tex, float x, float y, Attribute attr)
		{
			GL.Vertex3(x, y, 0);
		}
	}
}
