namespace UnityEngine
{
    internal static class JpegEncoder
    {
        public static byte[] Encode(Color[] pixels, int width, int height)
        {
            return new byte[0];
        }
    }
}
