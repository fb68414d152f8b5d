namespace ApplicationRepository
{
    /// <summary>
    /// This is a factory that is used to get the IApplications.
    /// </summary>
    public  static class ApplicationRepositoryFactory
    {
        /// <summary>
        /// Always the same singleton instance.
        /// </summary>
        public static IApplications GetApplicationManager() { return ApplicationManager.Instance; }
        
        
    }
}
