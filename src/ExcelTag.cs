/*
 * Holds a full file path and returns only its file name from ToString, while keeping the full path
 * readable.
 */
namespace Winform_Spread7_2_DemoShow
{
    public class ExcelTag
    {
        public string mFullPath { get; private set; }

        public ExcelTag(string fullPath)
        {
            mFullPath =fullPath ;
        }

        public override string ToString()
        {
            return System.IO.Path.GetFileName(mFullPath);
        }
    }
}
