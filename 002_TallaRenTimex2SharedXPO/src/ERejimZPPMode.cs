namespace TallaRen.Timex2.Shared.XPO
{
    /// <summary>
    /// Mode of a terminal access-mode record (RejimZppXPO.RejimZPPMode). The files name no member
    /// of it, so it holds none yet.
    /// </summary>
    public enum ERejimZPPMode
    {
    }
}
