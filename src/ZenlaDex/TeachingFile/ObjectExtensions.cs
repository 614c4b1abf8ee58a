namespace ZenlaDex.TeachingFile
{
    /// <summary>
    /// Null tests written as calls on the object (the teaching file clipboard uses them).
    /// </summary>
    public static class ObjectExtensions
    {
        public static bool IsNull(this object value)
        {
            return value == null;
        }

        public static bool IsNotNull(this object value)
        {
            return value != null;
        }
    }
}
