using System;

namespace TallaRen.Timex2.Shared.Interfaces
{
  /// <summary>
  /// Page control for wizard pages
  /// </summary>
  public class WizardPageControl : DevExpress.XtraEditors.XtraUserControl
  {
    #region Constructors
    /// <summary>
    /// Initializes a new instance of <see cref="WizardPageControl"/>.
    /// </summary>
    protected WizardPageControl()
    {
      // deliberately protected
    }
    #endregion

    #region Interface
    /// <summary>
    /// Header that will be used on the wizard page.
    /// </summary>
    public virtual string Header
    {
      get
      {
        return string.Empty;
      }
    }

    /// <summary>
    /// Validate function.
    /// </summary>
    public Action<bool> ValidateFunction { private get; set; }

    /// <summary>
    /// Load the page data.
    /// </summary>
    public virtual void LoadData()
    {
    }

    /// <summary>
    /// Save the page data.
    /// </summary>
    public virtual void SaveData()
    {
    }

    /// <summary>
    /// Call this method when the control state changes.
    /// </summary>
    public void ValidateData()
    {
      // Copied to a local so the null check and the call use the same delegate.
      Action<bool> validateFunction = ValidateFunction;
      // With no callback assigned, validation is silently skipped.
      if (validateFunction != null)
      {
        // Reports AllowNext to the wizard, which decides whether the next step is enabled.
        validateFunction(AllowNext);
      }
    }

    /// <summary>
    /// Determines whether the page allows going to the next page.
    /// </summary>
    protected virtual bool AllowNext
    {
      // Defaults to true, so pages that never override it never block the next step.
      get
      {
        return true;
      }
    }
    #endregion
  }
}
