/*
 * Speaker roles a prompt Message can carry: system, user, assistant.
 */
namespace TelnoVio
{
    public enum Role
    {
        System,
        User,
        Assistant
    }
}
