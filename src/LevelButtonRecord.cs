/// <summary>
/// The level-select button's state for one level record.
/// </summary>
public class LevelButtonRecord
{
    private LevelRecord _record;

    public bool Locked { get; private set; }
    public int Stars { get; private set; }
    public bool ShowStarsAnimation { get; private set; }
    public bool ShowUnlockAnimation { get; private set; }

    public void SetUp(LevelRecord record)
    {
        _record = record;
        Reset();
    }

    public void Reset()
    {
        Locked = _record.IsLocked();
        Stars = _record.LevelCollected.BestStars;
        CheckAnimation();
    }

    /// <summary>
    /// An animation is still to show until the record says it has been shown.
    /// </summary>
    public void CheckAnimation()
    {
        ShowStarsAnimation = _record.LevelCollected.BestStars > 0 && !_record.HasShownStarsAnimation();
        ShowUnlockAnimation = !_record.IsLocked() && !_record.HasShownUnlockAnimation();
    }
}
