namespace cliext.impl
{
    internal static class ValueHelper
    {
        /// <summary>
        /// Clears the key of an erased entry.
        /// </summary>
        public static void unmake_value(ref CPSLibraryPtr _Key)
        {
            _Key = default;
        }
    }
}
