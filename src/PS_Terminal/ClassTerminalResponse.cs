/*
 * Carries one terminal response: a prompt text plus a key value.
 */
namespace PS_Terminal
{
	internal class ClassTerminalResponse
	{
		public string Prompt { get; set; }
		public string KeyValue { get; set; }

		public override string ToString()
		{
			return this.Prompt;
		}
	}

}
