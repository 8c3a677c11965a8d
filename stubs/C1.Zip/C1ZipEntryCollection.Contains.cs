namespace C1.Zip
{
    public partial class C1ZipEntryCollection
    {
        /// <summary>Whether the archive holds an entry of a name (075's Word fonts look their tables up this way).</summary>
        public bool Contains(string name)
        {
            return _archive.GetEntry(name) != null;
        }
    }
}
