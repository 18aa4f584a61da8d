// Stand-in for the engine's asset import: turns the plain text files under res/ into the bytes that
// Garrimex.BinaryReader, Garrimex.Atlas and Garrimex.AePlayer read. The Resources stand-in and the
// game server stand-in's resource side both use it. This is the one place the byte layouts live:
//
//   int    = 4 bytes little-endian; float = IEEE 754 single, little-endian;
//   string = int byte count, then that many UTF-8 bytes.
//
//   table (.tbl)   8 header bytes (zero), int record count, then each record's fields in order.
//                  Plain form: a line "#types T T ..." (S string, I int, F float, 4S four language
//                  strings: a cell "ja|en|cs|ct", or one text for all four), then one record a line,
//                  cells separated by tabs. Lines starting "//" are comments.
//   atlas (.atlas) int texture count, then per texture float width, float height.
//                  Plain form: one line "texture W H" a texture, or "textures N W H" for N alike.
//   ae (.ae)       string name (the file's), int frame count, int section count, per section int first and last frame,
//                  int layer count, then per layer: string name, int kind (0 plain, 1 image,
//                  2 text), int texture index, float x, y, w, h (the bottom-left corner and the size, in
//                  screen units with the origin at the centre and y up), string text.
//                  Plain form: "frames N", "section FIRST LAST" lines, "layers N" (all plain and empty
//                  at first), then one line a layer to fill: "INDEX NAME KIND X Y W H [TEX] [TEXT...]"
//                  with KIND plain, image or text (TEX is given for image layers only).
//   prefab (.prefab) int component count, their names (SkeletonAnimation, MeshRenderer,
//                  ParticleSystem); int slot count, per slot its name, int attachment count and
//                  their names; int animation count, per animation its name and float length (s).
//                  Plain form: lines "component NAME", "slot NAME [ATTACHMENT...]", "animation NAME SECONDS".
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

public static class ResConv
{
    public static readonly string[] Extensions = { ".tbl", ".atlas", ".ae", ".prefab" };

    /// <summary>The bytes of the plain file at path (its name without extension), or null when none exists.</summary>
    public static byte[] Load(string path)
    {
        foreach (var ext in Extensions)
        {
            if (File.Exists(path + ext)) { return Convert(ext, File.ReadAllLines(path + ext), Path.GetFileName(path)); }
        }
        return null;
    }

    public static byte[] Convert(string ext, string[] lines, string name)
    {
        var ms = new MemoryStream();
        var w = new BinaryWriter(ms, Encoding.UTF8);
        switch (ext)
        {
            case ".tbl": Table(w, lines); break;
            case ".atlas": Atlas(w, lines); break;
            case ".ae": Str(w, name); Ae(w, lines); break;
            case ".prefab": Prefab(w, lines); break;
            default: throw new ArgumentException("unknown plain form " + ext);
        }
        return ms.ToArray();
    }

    private static IEnumerable<string> Content(string[] lines)
    {
        foreach (var l in lines) { if (l.Trim().Length > 0 && !l.StartsWith("//")) { yield return l; } }
    }

    private static void Str(BinaryWriter w, string s)
    {
        byte[] b = Encoding.UTF8.GetBytes(s);
        w.Write(b.Length);
        w.Write(b);
    }

    private static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    private static void Table(BinaryWriter w, string[] lines)
    {
        string[] types = null;
        var rows = new List<string[]>();
        foreach (var l in Content(lines))
        {
            if (l.StartsWith("#types")) { types = l.Substring(6).Split((char[])null, StringSplitOptions.RemoveEmptyEntries); }
            else { rows.Add(l.Split('\t')); }
        }
        w.Write(0L);
        w.Write(rows.Count);
        foreach (var r in rows)
        {
            if (r.Length != types.Length) { throw new FormatException("record '" + string.Join("\t", r) + "' has " + r.Length + " cells for " + types.Length + " types"); }
            for (int i = 0; i < types.Length; i++)
            {
                switch (types[i])
                {
                    case "S": Str(w, r[i]); break;
                    case "I": w.Write(int.Parse(r[i], CultureInfo.InvariantCulture)); break;
                    case "F": w.Write(F(r[i])); break;
                    case "4S":
                        var s = r[i].Split('|');
                        for (int k = 0; k < 4; k++) { Str(w, s.Length == 4 ? s[k] : r[i]); }
                        break;
                    default: throw new FormatException("unknown type " + types[i]);
                }
            }
        }
    }

    private static void Atlas(BinaryWriter w, string[] lines)
    {
        var tex = new List<string[]>();
        foreach (var l in Content(lines))
        {
            var p = l.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            int n = p[0] == "textures" ? int.Parse(p[1]) : 1;
            for (int i = 0; i < n; i++) { tex.Add(n == 1 && p[0] == "texture" ? p : new[] { p[0], p[2], p[3] }); }
        }
        w.Write(tex.Count);
        foreach (var t in tex) { w.Write(F(t[1])); w.Write(F(t[2])); }
    }

    private static void Prefab(BinaryWriter w, string[] lines)
    {
        var parts = new Dictionary<string, List<string[]>> { { "component", new List<string[]>() }, { "slot", new List<string[]>() }, { "animation", new List<string[]>() } };
        foreach (var l in Content(lines))
        {
            var p = l.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            parts[p[0]].Add(p);
        }
        w.Write(parts["component"].Count);
        foreach (var p in parts["component"]) { Str(w, p[1]); }
        w.Write(parts["slot"].Count);
        foreach (var p in parts["slot"])
        {
            Str(w, p[1]);
            w.Write(p.Length - 2);
            for (int i = 2; i < p.Length; i++) { Str(w, p[i]); }
        }
        w.Write(parts["animation"].Count);
        foreach (var p in parts["animation"]) { Str(w, p[1]); w.Write(F(p[2])); }
    }

    private static void Ae(BinaryWriter w, string[] lines)
    {
        int frames = 1;
        var sections = new List<int[]>();
        string[][] layers = new string[0][];
        foreach (var l in Content(lines))
        {
            var p = l.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            switch (p[0])
            {
                case "frames": frames = int.Parse(p[1]); break;
                case "section": sections.Add(new[] { int.Parse(p[1]), int.Parse(p[2]) }); break;
                case "layers": layers = new string[int.Parse(p[1])][]; break;
                default: layers[int.Parse(p[0])] = p; break;
            }
        }
        w.Write(frames);
        w.Write(sections.Count);
        foreach (var s in sections) { w.Write(s[0]); w.Write(s[1]); }
        w.Write(layers.Length);
        for (int i = 0; i < layers.Length; i++)
        {
            var p = layers[i];
            if (p == null) { Str(w, ""); w.Write(0); w.Write(0); for (int k = 0; k < 4; k++) { w.Write(0f); } Str(w, ""); continue; }
            int kind = p[2] == "image" ? 1 : p[2] == "text" ? 2 : 0;
            Str(w, p[1]);
            w.Write(kind);
            int at = 7;
            w.Write(kind == 1 ? int.Parse(p[at++]) : 0);
            for (int k = 3; k < 7; k++) { w.Write(F(p[k])); }
            Str(w, p.Length > at ? string.Join(" ", p, at, p.Length - at) : "");
        }
    }
}
