namespace RalleVik.AccountManagement
{
    /// <summary>
    /// The signed-in user of this program run.
    /// </summary>
    public static class ApplicationSession
    {
        public static User LoggedInUser { get; set; }

        public static bool IsUserLoggedIn { get; set; }
    }
}
