using System;

namespace SPACommon
{
    /// <summary>
    /// Used for specifying an enumeration with a friendly name (in strings).
    /// The problem is that an enumeration descripter
    /// is what is in the actual enumeration as a string. Worse yet, sometimes the name of the enum isn't
    /// an accurate descriptoin of the friendly use. Too bad there is no way to specify a friendly name that
    /// is not used as a programmer descriptor.
    /// </summary>
    public class EnumDescription : Attribute
    {
        /// <summary>
        /// Gets and sets the text of this enum
        /// </summary>
        public string Text { get; set; }
        
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="text">The enum string</param>
        public EnumDescription(string text)
        {
            // Text is kept exactly as given. Null or empty text is not rejected, so code that
            // reads this attribute must handle either.
            this.Text = text;
        }
    }
}
