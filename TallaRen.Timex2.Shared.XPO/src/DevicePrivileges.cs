namespace TallaRen.Timex2.Shared.XPO
{
    /// <summary>
    /// Privilege of an employer on a terminal, in the order of EmployerXPO.PrivilegeNames.
    /// </summary>
    public enum DevicePrivileges
    {
        User,
        Registrator,
        Manager,
        Supervisor,
    }
}
