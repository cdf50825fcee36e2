namespace ZenveFen.Repository.Common
{
    /// <summary>
    /// An object read from an XML file, with the path of the file it came from.
    /// </summary>
    public class DeserializedObjectFromFile<T>
    {
        public DeserializedObjectFromFile(T item, string path)
        {
            Item = item;
            Path = path;
        }

        public T Item { get; set; }

        public string Path { get; set; }

        /// <summary>The file that the object came from.</summary>
        public System.IO.FileInfo FileInformation => new System.IO.FileInfo(Path);
    }
}
