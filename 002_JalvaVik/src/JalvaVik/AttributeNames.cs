namespace JalvaVik
{
    /// <summary>
    /// These fields are null until assigned elsewhere, and the lookups in DataObject.Initialize
    /// depend on them.
    /// </summary>
    class AttributeNames
    {
        public static string Name;
        public static string Description;
        public static string Sequence;
        public static string Icon;
    }
}
