namespace Email
{
    /// <summary>
    /// Skipped means no API call was made, so there is no server response for it.
    /// </summary>
    public enum EmailRegistrationResult
    {
        /// <summary>
        /// Instead of making an email registration API call, the validity of the email address will be reported back as skipped.
        /// This is because the client wants users to be able to skip entering an email address if the client makes email optional,
        /// but they don't want users to be able to submit a non-null invalid email address.
        /// </summary>
        Skipped,
        Success,
        /// <summary>
        /// The email address was submitted, but failed to validate upon server response.
        /// </summary>
        Error
    }
}
