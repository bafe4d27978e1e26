using System;
using System.Collections.Generic;

namespace DRAVEVIO.Robotics.MachiningApplication
{
    /// <summary>
    /// The tool templates of a library, saved with it as XML.
    /// </summary>
    [Serializable]
    public class ToolTemplateCollection : List<ToolTemplate>
    {
        /// <summary>
        /// The first template with the name, or null.
        /// </summary>
        public ToolTemplate FindTemplate(string name)
        {
            return Find(item => item.Name == name);
        }
    }
}
