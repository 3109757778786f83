/*
 * Advances time by a delta; Play runs forward or back over a duration, with resetTime defaulting
 * to true.
 */
namespace Utilities
{
    public interface IInterpolator
    {
        void UpdateElapsedTime(float deltaTime);
        void Play(bool playForward, float totalDuration, bool resetTime = true);
    }
}
