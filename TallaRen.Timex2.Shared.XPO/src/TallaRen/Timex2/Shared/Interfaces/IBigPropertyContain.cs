namespace TallaRen.Timex2.Shared.Interfaces
{
  /// <summary>
  /// A persistent object with big delayed members (pictures), telling whether one was read.
  /// </summary>
  public interface IBigPropertyContain
  {
    bool IsBigPropertyLoaded { get; }
  }
}
