namespace lorrevia.com.UCS.Json
{
    /// <summary>
    /// Error codes of the center's 400 answers.
    /// </summary>
    public enum ErrorCodeCode
    {
        InvalidRequest = 9000,
        GetOwner_SpecifiedOwnerCDDoNotExist = 9202,
        GetNode_SpecifiedNodeDoNotExist = 9302,
        GetInstance_SpecifiedInstanceIDDoNotExist = 9402,
        PostCalendar_InvalidCalendar = 9502,
    }
}
