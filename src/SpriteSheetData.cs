/*
 * Plain data classes for a sprite sheet: each frame name maps to a ZSpriteData holding its
 * rectangle, trim and rotation flags, source sizes and a texture, along with sheet-wide metadata.
 */
using UnityEngine;

public class Dimension {
	public int x, y, w,h;
}

public class SourceSize {
	public int w, h;
}
public class MetaData {
	public string app, version, image, format, smartupdate;
	public SourceSize size;
	public float scale;
}

public class SpriteSheetData {
	public System.Collections.Generic.Dictionary<string, ZSpriteData> frames;
	public MetaData meta;
}

public class ZSpriteData  {
	public  Dimension frame;
	public bool rotated,trimmed;
	public Dimension spriteSourceSize;
	public SourceSize sourceSize;
	public Texture2D sprite;
}
