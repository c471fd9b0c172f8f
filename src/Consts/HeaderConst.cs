/*
 * Holds two header name/value pairs as constants: Priority set to Urgent and Importance set to
 * High.
 */
namespace SendGridManager.Consts
{
    public class HeaderConst
    {
        public const string HeaderKeyPriority = "Priority";
        public const string HeaderValuePriority  = "Urgent";
        public const string HeaderKeyImportance = "Importance";
        public const string HeaderValueImportance = "High";
    }
}
