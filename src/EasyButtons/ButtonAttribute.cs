using System;

namespace EasyButtons
{
    /// <summary>
    /// Attribute-Class to mark a method as a button
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, Inherited = true, AllowMultiple = false)]
    public sealed class ButtonAttribute : Attribute
    {
        /// <summary>
        /// Stays null unless a constructor is given a name.
        /// </summary>
        private string name;
        /// <summary>
        /// Holds the enum's default value when no constructor sets a mode.
        /// </summary>
        private ButtonMode mode;
        /// <summary>
        /// Construct a Button-Attribute
        /// </summary>
        public ButtonAttribute()
        {
        }

        /// <summary>
        /// Construct a Button-Attribute
        /// </summary>
        /// <param name="name">The button-name</param>
        public ButtonAttribute(string name)
        {
            this.name = name;
        }

        /// <summary>
        /// Construct a Button-Attribute
        /// </summary>
        /// <param name="name">The button-name</param>
        /// <param name="mode">The button-mode</param>
        public ButtonAttribute(string name, ButtonMode mode)
        {
            this.name = name;
            this.mode = mode;
        }

        /// <summary>
        /// Construct a Button-Attribute.
        /// The name will be defaulted to the method-name.
        /// </summary>
        /// <param name="mode">The button-mode</param>
        public ButtonAttribute(ButtonMode mode)
        {
            this.mode = mode;
        }


        /// <summary>
        /// The button-name
        /// </summary>
        public string Name
        {
            // Read-only, so name and mode are fixed once the attribute is built.
            get
            {
                return name;
            }
        }

        /// <summary>
        /// The button-mode
        /// </summary>
        public ButtonMode Mode
        {
            get
            {
                return mode;
            }
        }
    }
}
