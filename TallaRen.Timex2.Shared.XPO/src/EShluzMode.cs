namespace TallaRen.Timex2.Shared.XPO
{
    /// <summary>
    /// Mode of an airlock gate (ShluzXPO.ShluzMode).
    /// </summary>
    public enum EShluzMode
    {
    }
}
