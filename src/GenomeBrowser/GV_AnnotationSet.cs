using System.Collections.Generic;

namespace GenomeBrowser
{
    /// <summary>
    /// The regions read from one annotation file.
    /// </summary>
    public class GV_AnnotationSet
    {
        public string SourceFile;
        public List<GV_Annotation> Annotations;
    }
}
