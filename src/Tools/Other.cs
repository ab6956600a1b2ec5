namespace Tools
{
	/// <summary>
	/// Packs the same ARGB int layout that the WriteableBitmap extensions use.
	/// </summary>
	public static class Colour
	{
		// Build colour out of components.
		public static int BuildColour(byte alpha, byte red, byte green, byte blue)
		{
			// Obviously endian is an issue here, if this
			// is compiled on a little endian machine such
			// as Windows and Linux, (opposed to big endian
			// such as MacOS or most microcontrollers for that
			// matter), then the format will bee {8-bits-BLUE}{8-bits-GREEN}{8-bits-RED}{8-bits-ALPHA}
			// Link: XRGB8888 - http://linuxtv.org/downloads/v4l-dvb-apis/pixfmt-packed-rgb.html
			return (alpha << 24) | (red << 16) | (green << 8) | (blue << 0);
		}
	}


    /// <summary>
    /// Inside namespace Tools this name hides System.Array, so code there must write System.Array
    /// to reach the framework class.
    /// </summary>
    public static class Array
    {
        public static int[] Fill(int[] array, int fillValue)
        {
            for (var i = 0; i < array.Length; i++)
            {
                array[i] = fillValue;
            }
            // Returns the same array it filled, so it can be used inside expressions.
            return array;
        }

        public static int[] Instantiate(int length, int fillValue)
        {
            return Fill(new int[length], fillValue);
        }
    }

}
