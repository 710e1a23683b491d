/*
 * Extends LogEventArgs with a skill's value and its increment, both zero until set.
 */
namespace WOMapper.LogEvents
{
    public class OnSkillRaiseArgs : LogEventArgs
    {
        public double SkillValue { get; set; } = 0;
        public double SkillIncrement { get; set; } = 0;
    }
}
