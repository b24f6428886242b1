namespace AltaTix.Core.ViewModels.Sms
{
    /// <summary>
    /// How a student can be reached: Warning never receives SMS, Error has no mobile number.
    /// The names match the properties of StateToColorConverter.
    /// </summary>
    public enum SmsStudentState
    {
        Default,
        Warning,
        Error
    }
}
