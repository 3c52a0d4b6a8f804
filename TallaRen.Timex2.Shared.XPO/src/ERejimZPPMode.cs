namespace TallaRen.Timex2.Shared.XPO
{
    /// <summary>
    /// Mode of a terminal access-mode record (RejimZppXPO.RejimZPPMode).
    /// </summary>
    public enum ERejimZPPMode
    {
    }
}
