/// <summary>
/// A checkpoint zone (tag "CheckpointZone"); id is its slot in GameManager.timecheckpoints.
/// </summary>
public class PSCheckpoint : ResettableBehaviour
{
    public int id;
}
