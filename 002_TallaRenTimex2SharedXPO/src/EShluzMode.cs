namespace TallaRen.Timex2.Shared.XPO
{
    /// <summary>
    /// Mode of an airlock gate (ShluzXPO.ShluzMode). The files name no member of it, so it holds
    /// none yet.
    /// </summary>
    public enum EShluzMode
    {
    }
}
