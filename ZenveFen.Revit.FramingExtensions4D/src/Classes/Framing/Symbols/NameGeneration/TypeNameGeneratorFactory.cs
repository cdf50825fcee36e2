namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Symbols.NameGeneration
{
    public static class TypeNameGeneratorFactory
    {
        /// <summary>The generator of type names for the metal tools: the metal framing imperial system's.</summary>
        public static ITypeNameGenerator Create()
        {
            return new MetalImperialTypeNameGenerator();
        }
    }
}
