namespace GameAnalyticsSDK
{
    #region Enums

    /// <summary>
    /// Gender of a user
    /// </summary>
    public enum GAGender
    {
        Undefined = 0,
        male = 1,
        female = 2
    }

    /// <summary>
    /// Resource flow types
    /// </summary>
    public enum GAResourceFlowType
    {
        Undefined = 0,
        Source = 1,
        Sink = 2
    }

    /// <summary>
    /// Progression status. Start attempt, complete attempt or fail attempt
    /// </summary>
    public enum GAProgressionStatus
    {
        Undefined = 0,
        Start = 1,
        Complete = 2,
        Fail = 3
    }

    /// <summary>
    /// Error severity
    /// </summary>
    public enum GAErrorSeverity
    {
        Undefined = 0,
        Debug = 1,
        Info = 2,
        Warning = 3,
        Error = 4,
        Critical = 5
    }

    #endregion
}
