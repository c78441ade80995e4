// Stand-in for the controller library's base types (DRAVEVIO.Robotics.Dcl): its exception, its exception helpers,
// its trace output and the base of its objects. Called members only.
using System;
using System.Diagnostics;

namespace DRAVEVIO.Robotics.Dcl
{
    /// <summary>
    /// The library's exception: names the type and method where it was raised and holds the cause.
    /// </summary>
    public class GeneralException : Exception
    {
        public GeneralException(string message, Exception inner) : base(message, inner) { }
    }

    public static class ExceptionHelp
    {
        /// <summary>
        /// Throws a GeneralException that names the sender's type and the method and holds ex.
        /// </summary>
        public static void GenerateException(object sender, string method, Exception ex)
        {
            throw new GeneralException(sender.GetType().FullName + "." + method + ": " + ex.Message, ex);
        }

        /// <summary>
        /// Throws a GeneralException on to the caller.
        /// </summary>
        public static void ReThrowException(object sender, string method, GeneralException gex)
        {
            throw gex;
        }

        /// <summary>
        /// The last stop of an event handler: reports the error on standard error and returns.
        /// </summary>
        public static void HandleException(object sender, string method, Exception ex)
        {
            Console.Error.WriteLine("Error in " + sender.GetType().FullName + "." + method + ": " + ex.Message);
        }
    }

    public static class DclConsole
    {
        public static void WriteLine(string text)
        {
            Console.WriteLine(text);
        }
    }

    public static class NetTrace
    {
        public static void Write(string text)
        {
            Trace.Write(text);
        }
    }

    /// <summary>
    /// The base of the library's objects. The stand-in's objects open the virtual controller's file only for the
    /// length of a call, so disposing releases nothing more.
    /// </summary>
    public class DclBase : IDisposable
    {
        public void Dispose()
        {
        }
    }
}
