/// <summary>
/// A pooled scroll view item: Init when it is placed under a PoolerData with that placeholder's param,
/// Deinit before it goes back to the pool.
/// </summary>
public interface IPoolableItem
{
    void Init(string param);
    void Deinit();
}
