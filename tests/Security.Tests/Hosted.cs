// Runs an application in the Silverlight host stand-in, as the README's start command does, with the given
// commands as standard input.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Security.Tests
{
    using System;
    using System.IO;
    using Silverlight;

    public class Hosted
    {
        public Hosted(string assemblyPath, string address, string commands)
        {
            TextReader input = Console.In;
            TextWriter output = Console.Out;
            TextWriter error = Console.Error;
            StringWriter page = new StringWriter();
            StringWriter printed = new StringWriter();
            try
            {
                Console.SetIn(new StringReader(commands));
                Console.SetOut(printed);
                Console.SetError(page);
                this.ExitCode = Host.Main(new[] { assemblyPath, address });
            }
            finally
            {
                Console.SetIn(input);
                Console.SetOut(output);
                Console.SetError(error);
            }

            this.Output = printed.ToString();
            this.Page = page.ToString();
        }

        public int ExitCode { get; private set; }

        public string Output { get; private set; }

        /// <summary>
        /// What reached the hosting page (standard error).
        /// </summary>
        public string Page { get; private set; }
    }
}
