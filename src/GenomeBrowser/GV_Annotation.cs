namespace GenomeBrowser
{
    /// <summary>
    /// One region of an annotation file.
    /// </summary>
    public struct GV_Annotation
    {
        public string Chr;
        public int Start;
        public int End;
        public string Name;
        public float Score;
    }
}
