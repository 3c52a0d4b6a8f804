// Stand-in for the DevExpress.XtraEditors.DXErrorProvider data error contract (IDXDataErrorInfo,
// ErrorInfo, ErrorType): an object reports the error text and kind per property or for itself
// into an ErrorInfo that the caller passes in. No error provider control is included.
namespace DevExpress.XtraEditors.DXErrorProvider
{
    public enum ErrorType
    {
        None,
        Critical
    }

    public class ErrorInfo
    {
        public string ErrorText { get; set; }

        public ErrorType ErrorType { get; set; }
    }

    public interface IDXDataErrorInfo
    {
        void GetPropertyError(string propertyName, ErrorInfo info);

        void GetError(ErrorInfo info);
    }
}
