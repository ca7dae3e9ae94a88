namespace JalvaVik
{
    /// <summary>
    /// The names of the attributes every table has; the lookups in DataObject.Initialize depend on
    /// them.
    /// </summary>
    class AttributeNames
    {
        public static string Name = "Name";
        public static string Description = "Description";
        public static string Sequence = "Sequence";
        public static string Icon = "Icon";
    }
}
