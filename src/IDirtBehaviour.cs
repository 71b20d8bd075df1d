/// <summary>
/// A bike's dirt and smoke: set up at the race start with the level's location, reset on restart.
/// </summary>
public interface IDirtBehaviour
{
    void Init();
    void SetData(LocationRecord locationRecord);
    void Reset();
}
