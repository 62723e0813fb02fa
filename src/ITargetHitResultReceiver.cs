/// <summary>
/// Receives whether the ball hit a practice green target.
/// </summary>
public interface ITargetHitResultReceiver
{
    void SetBallHitResult(bool isHit);
}
