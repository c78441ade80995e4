// Part of the stand-ins (see README.md): finds the files that the stand-ins read, beside the program unless an
// environment variable names another.
using System;
using System.IO;

namespace DRAVEVIO.Robotics
{
    internal static class StandInFile
    {
        /// <summary>
        /// The program's folder, where the build puts the stand-ins' files and the project's resources.
        /// </summary>
        internal static string Folder
        {
            get { return AppDomain.CurrentDomain.BaseDirectory; }
        }

        /// <summary>
        /// The file that the environment variable names, else the named file in the program's folder.
        /// </summary>
        internal static string Find(string variable, string defaultName)
        {
            string path = Environment.GetEnvironmentVariable(variable);
            return String.IsNullOrEmpty(path) ? Path.Combine(Folder, defaultName) : path;
        }
    }
}
