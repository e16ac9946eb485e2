/*
 * Numbered application roles, starting at 1, so a default of zero matches no member.
 */
namespace PortalServiceContract
{
    public enum AppFunction
    {
        GameClock = 1,
        DataInterface = 2,
        CSConsumer = 3,
        PlayerParticipation = 4
    }
}
