namespace LorveVio.SharedComponent.Properties
{
    /// <summary>
    /// Message texts the programs show; the resource file they came from is not in the tree.
    /// </summary>
    public static class Resources
    {
        /// <summary>Start of the message shown when a feature needs the professional licence; the store address follows it.</summary>
        public static string NoProLicense
        {
            get { return "This feature is available with a professional licence only. You can buy one at "; }
        }
    }
}
