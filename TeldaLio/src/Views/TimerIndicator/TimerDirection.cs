/*
 * Whether a timer indicator counts up or counts down.
 */
namespace TeldaLio.Views.TimerIndicator
{
    public enum TimerDirection
    {
        CountUp,
        CountDown
    }
}
