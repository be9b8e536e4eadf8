using System;

namespace Drarodex.ScannerLibrary
{
    /// <summary>
    /// Image Acquired EvenArgs
    /// </summary>
    public class ImageAcquiredEventArgs : EventArgs
    {
        /// <summary>
        /// Built only inside the library; the fields cannot change after construction.
        /// </summary>
        internal ImageAcquiredEventArgs(int index, byte[] image, ImageFormat format)
        {
            this.Index = index;
            this.Image = image;
            this.Format = format;
        }

        /// <summary>
        /// Gets the sequence number for this image.
        /// </summary>
        public int Index { get; private set; }

        /// <summary>
        /// Gets a byte array that represents an image document.
        /// </summary>
        public byte[] Image { get; private set; }

        /// <summary>
        /// Gets the format of image document.
        /// </summary>
        public ImageFormat Format { get; private set; }
    }
}
