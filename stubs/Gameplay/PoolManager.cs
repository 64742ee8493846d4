// Stand-in for the stage gameplay: the pool root that spawned effects are parented to.
public class PoolManager : TSingleton<PoolManager>
{
}
