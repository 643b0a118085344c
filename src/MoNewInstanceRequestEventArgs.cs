/*
 * Carries what a newly launched instance was started with: an optional stream and optional string
 * parameters.
 */
namespace belviVik.API
{
    using System;
    using System.IO;

    public sealed class MoNewInstanceRequestEventArgs : EventArgs
    {
        public MoNewInstanceRequestEventArgs(Stream fileStream)
        {
            if(fileStream == null)
                throw new ArgumentException("fileStream");
           
            FileData = fileStream;
            HasFileData = true;
        }

        public MoNewInstanceRequestEventArgs()
        {
            FileData = null;
            HasFileData = false;
        }

        public Stream FileData { get; private set; }
        public bool HasFileData { get; private set; }
        /// <summary>
        /// False for both a null and an empty array, so callers can test this before reading
        /// Parameters.
        /// </summary>
        public bool HasParameters { get { return Parameters != null && Parameters.Length > 0; } }

        public string[] Parameters { get; set; }
    }
}
