/*
 * Explicit-layout structs overlay a 32-bit value with its four bytes, so the bytes of a float
 * (CastingFloat) or of a packed colour (ColorEx) can be read or set without shifting. In ColorEx,
 * a sits at offset 0 and r at offset 3, so on a little-endian platform v reads as 0xRRGGBBAA.
 * ColorEx converts implicitly to and from Unity's Color and Color32 and from uint, and multiplies
 * channel by channel.
 */
using System.Runtime.InteropServices;
using UnityEngine;
namespace Garrimex{
    [StructLayout(LayoutKind.Explicit)]
    public struct CastingFloat{
        [FieldOffset(0)] public float f;
        [FieldOffset(0)] public byte d0;
        [FieldOffset(1)] public byte d1;
        [FieldOffset(2)] public byte d2;
        [FieldOffset(3)] public byte d3;
        /// <summary>
        /// A struct constructor must assign every field. The overlapping field is set first, and
        /// the bytes sharing its memory then overwrite it.
        /// </summary>
        public CastingFloat( byte dat0, byte dat1, byte dat2, byte dat3 ){ f = 0; d0 = dat0; d1 = dat1; d2 = dat2; d3 = dat3; }
        public CastingFloat( float dat0 ){ d0 = d1 = d2 = d3 = 0; f = dat0; }
    }
    [StructLayout(LayoutKind.Explicit)]
    public struct ColorEx{
        [FieldOffset(0)] public uint v;
        [FieldOffset(0)] public byte a;
        [FieldOffset(1)] public byte b;
        [FieldOffset(2)] public byte g;
        [FieldOffset(3)] public byte r;
        public ColorEx( byte ir, byte ig, byte ib, byte ia ){ v = 0; r = ir; g = ig; b = ib; a = ia; }
        /// <summary>
        /// Floats in 0..1 scale by 255 and truncate: 1.0 gives 255, 0.5 gives 127.
        /// </summary>
        public ColorEx( float ir, float ig, float ib, float ia ){ v = 0; r = (byte)(ir*255.0f); g = (byte)(ig*255.0f); b = (byte)(ib*255.0f); a = (byte)(ia*255.0f); }
        public ColorEx( uint iv ){ r = g = b = a = 0; v = iv; }
        public static ColorEx White = new ColorEx(0xffffffff);
        /// <summary>
        /// On little-endian, 0x000000ff is r=g=b=0 with a=255.
        /// </summary>
        public static ColorEx Black = new ColorEx(0x000000ff);
        /// <summary>
        /// 0.003921569 is about 1/255, so byte 255 maps back to 1.0.
        /// </summary>
        public static implicit operator Color( ColorEx c ){ return new Color( c.r*0.003921569f, c.g*0.003921569f, c.b*0.003921569f, c.a*0.003921569f ); }
        public static implicit operator ColorEx( Color c ){ return new ColorEx( c.r, c.g, c.b, c.a ); }
        public static implicit operator Color32( ColorEx c ){ return new Color32( c.r, c.g, c.b, c.a ); }
        public static implicit operator ColorEx( Color32 c ){ return new ColorEx( c.r, c.g, c.b, c.a ); }
        public static explicit operator uint( ColorEx c ){ return c.v; }
        public static implicit operator ColorEx( uint v ){ return new ColorEx( v ); }
        public static ColorEx Alpha( float a ){ return new ColorEx( 0xff, 0xff, 0xff, (byte)(a*255) ); }
        public static ColorEx Alpha( byte a ){ return new ColorEx( 0xff, 0xff, 0xff, a ); }
        public static ColorEx operator *( ColorEx c1, ColorEx c2 )
        {
            // Multiplying by c2+1 and shifting by 8 approximates c1*c2/255 without division. A
            // channel of 255 keeps the other (200*256>>8=200), 0 clears it, and 128 with 128 gives
            // 16512>>8=64.
            c1.r = (byte)((c1.r*(c2.r+1))>>8);
            c1.g = (byte)((c1.g*(c2.g+1))>>8);
            c1.b = (byte)((c1.b*(c2.b+1))>>8);
            c1.a = (byte)((c1.a*(c2.a+1))>>8);
            return c1;
        }
    }
}
