using System;

namespace Example
{
    /// <summary>
    /// Does the host's part that Unity would do; the start issue fills it.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            Console.WriteLine("No scene is registered yet.");
        }
    }
}
