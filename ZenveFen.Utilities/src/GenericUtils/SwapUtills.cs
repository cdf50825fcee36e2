namespace ZenveFen.Utilities.GenericUtils
{
    /// <summary>
    /// Swaps two values in place.
    /// </summary>
    public static class SwapUtills
    {
        public static void Swap<T>(ref T first, ref T second)
        {
            T kept = first;
            first = second;
            second = kept;
        }
    }
}
