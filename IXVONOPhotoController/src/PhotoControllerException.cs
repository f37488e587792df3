/*
 * A sealed, serializable exception type with an optional message and inner cause; each constructor
 * passes its arguments straight to Exception.
 */
using System;

namespace IXVONO.PhotoController
{
    [Serializable]
    public sealed class PhotoControllerException : Exception
    {
        public PhotoControllerException()
        {
        }

        public PhotoControllerException(string message) : base(message)
        {
        }

        /// <summary>
        /// Keeps the causing exception as InnerException, so its stack trace survives the wrap.
        /// </summary>
        public PhotoControllerException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }   
}
