// Stand-in for Microsoft.Office.Core.MsoTriState from the Office interop: the tri-state flags
// PPTConverter passes to Presentations.Open.
namespace Microsoft.Office.Core
{
    public enum MsoTriState
    {
        msoTrue = -1,
        msoFalse = 0
    }
}
