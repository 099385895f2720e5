/// <summary>
/// Seconds in each unit of a saved date (a month counted as 30 days).
/// </summary>
public static class TimeScailValue
{
    public const int g_iYear    = 365 * 24 * 60 * 60;
    public const int g_iMonth   = 30 * 24 * 60 * 60;
    public const int g_iDay     = 24 * 60 * 60;
    public const int g_iHour    = 60 * 60;
    public const int g_iMinute  = 60;
}
