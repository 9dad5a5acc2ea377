namespace TelnoVio
{
    /// <summary>
    /// Message roles; the declared order fixes the numeric values System=0, User=1, Assistant=2;
    /// the lower-case names the app uses are aliases of the same values.
    /// </summary>
    public enum Role
    {
        System,
        User,
        Assistant,
        user = User,
        assistant = Assistant
    }
}
