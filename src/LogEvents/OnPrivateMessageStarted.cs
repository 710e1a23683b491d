/*
 * Holds the sender of a private message; From stays null until it is set.
 */
namespace WOMapper.LogEvents
{
    public class OnPrivateMessageStarted
    {
        public string? From { get; set; } = null;
    }
}
