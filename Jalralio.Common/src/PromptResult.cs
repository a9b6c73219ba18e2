namespace Jalralio.Common
{
    // Represent the result of user input from a prompt.
    public class PromptResult
    {
        /// <summary>
        /// Ok tells confirm from cancel. Value can be anything when Ok is false.
        /// </summary>
        public PromptResult(bool ok, string value)
        {
            Ok = ok;
            Value = value;
        }

        public bool Ok { get; }

        public string Value { get; }
    }
}
