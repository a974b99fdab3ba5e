/// <summary>
/// Events that Collision counts; only HitObstacle exists.
/// </summary>
public enum TaskCalType
{
    HitObstacle,
}
