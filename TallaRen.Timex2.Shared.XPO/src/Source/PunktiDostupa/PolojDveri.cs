namespace Zalmefen.Data.Entities.Enums
{
    /// <summary>
    /// Type of the door position sensor of an access point (PunktDostupa2XPO.TipDatchika).
    /// </summary>
    public enum PolojDveri
    {
        NormalZamknutiy,
        NormalRazomknutiy,
    }
}
