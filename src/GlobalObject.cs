namespace Torvoza.Common
{
    /// <summary>
    /// Values of the calling program's session; it sets UserID to the signed-in user's id.
    /// </summary>
    public static class GlobalObject
    {
        public static string UserID
        {
            get;
            set;
        }
    }
}
