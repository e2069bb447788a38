using UnityEngine;

namespace mset
{
	// Quality presets.
	public enum Quality
	{
		ultra  = 0,
		high   = 1,
		medium = 2,
		low    = 3,
		custom = 4
	};
	
	// Texture sizes.
	public enum TexSize
	{
		/// <summary>
		/// Each value is the base-2 exponent of the size, e.g. _256 = 8 because 2^8 = 256.
		/// </summary>
		_16   = 4,
		_32   = 5,
		_64   = 6,
		_128  = 7,
		_256  = 8,
		_512  = 9,
		_1024 = 10
	};

	// Color modes for the encoding the skybox textures.
	public enum ColorMode
	{
		RGB8  = 0,
		RGBM8 = 1,
		RGBE8 = 2
	};

	// LDR / HDR translations.
	public enum ColorModeLabel
	{
		LDR = 0,
		HDR = 1
	};
}
