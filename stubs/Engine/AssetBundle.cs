// Stand-in for the Unity engine's asset bundles: a prefab's bytes (made by ResConv from res/'s
// plain form) become a GameObject with the components they name: a Spine skeleton with its slots,
// attachments and animation lengths, a mesh renderer, a particle system (with its renderer).
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        private byte[] bytes_;

        public static AssetBundle LoadFromMemory(byte[] binary) { return new AssetBundle { bytes_ = binary }; }

        /// <summary>
        /// The name only names the new GameObject: every call builds a fresh object from the whole
        /// bundle's bytes, so a name missing from the bundle still gives an object, unlike Unity,
        /// which returns null.
        /// </summary>
        public T LoadAsset<T>(string name) where T : Object
        {
            return Build(name, bytes_, true) as T;
        }

        internal static GameObject Build(string name, byte[] bytes, bool asset)
        {
            var go = new GameObject(name, asset) { prefab_ = bytes };
            var r = new BinaryReader(new MemoryStream(bytes), Encoding.UTF8);
            var components = new List<string>();
            for (int n = r.ReadInt32(); n > 0; n--) { components.Add(Str(r)); }
            var skeleton = new Spine.Skeleton();
            for (int n = r.ReadInt32(); n > 0; n--)
            {
                string slot = Str(r);
                var attachments = new List<string>();
                for (int k = r.ReadInt32(); k > 0; k--) { attachments.Add(Str(r)); }
                skeleton.AddSlot(slot, attachments);
            }
            var lengths = new Dictionary<string, float>();
            for (int n = r.ReadInt32(); n > 0; n--) { lengths[Str(r)] = r.ReadSingle(); }
            foreach (var c in components)
            {
                switch (c)
                {
                    case "SkeletonAnimation":
                        var sa = go.AddComponent<Spine.Unity.SkeletonAnimation>();
                        sa.skeleton = skeleton;
                        sa.state = new Spine.AnimationState(lengths);
                        break;
                    case "MeshRenderer": go.AddComponent<MeshRenderer>(); break;
                    case "ParticleSystem": go.AddComponent<ParticleSystem>(); go.AddComponent<ParticleSystemRenderer>(); break;
                    default: throw new System.ArgumentException("unknown component " + c);
                }
            }
            return go;
        }

        private static string Str(BinaryReader r) { return Encoding.UTF8.GetString(r.ReadBytes(r.ReadInt32())); }
    }
}
