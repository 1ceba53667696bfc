using System;

namespace QUADATO.Harness.PlatformCore.Enums
{
    /// <summary>
    /// All supported file types that we can import.
    /// </summary>
    [Serializable]
    public enum P8ExchangeFileType
    {
        /// <summary>
        /// Undefined is the default. The implicit values make P8Project 1 and XmlHpdexFile 2.
        /// </summary>
        Undefined = 0,

        /// <summary>
        /// A P8 project file has the file extension ".ep{X}", where X is 4, 6, 7 or 8.
        /// It is a 3DES encrypted 7z archive file.
        /// </summary>
        P8Project,

        /// <summary>
        /// An QUADATO Harness PRO data exchange xml file (*.hpdex) is a simple xml file.
        /// </summary>
        XmlHpdexFile
    }

}
