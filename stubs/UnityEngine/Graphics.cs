// Stand-in for the Unity engine's art types (no renderer): textures keep their size and bytes,
// sprites their texture; renderers, materials and animators keep what the scripts set.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextureFormat { ARGB32, RGBA32, RGB24 }

    public class Texture : Object { public int width, height; }

    public class Texture2D : Texture
    {
        byte[] data;
        /// <summary>A new texture is blank: one byte a pixel, all zero.</summary>
        public Texture2D(int width, int height) { this.width = width; this.height = height; data = new byte[Math.Max(0, width * height)]; }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
        public bool LoadImage(byte[] bytes) { data = bytes ?? new byte[0]; return data.Length > 0; }
        public byte[] EncodeToPNG() { return data; }
        public byte[] EncodeToJPG() { return data; }
        public void Apply() { }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, rect = rect, name = texture?.name }; }
    }
}
