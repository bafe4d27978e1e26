using System.Collections.Generic;

namespace DRAVEVIO.Robotics.MachiningApplication
{
    /// <summary>
    /// Gives names that no object of the setup's geometry, tool and program trees holds, since
    /// objects are found again by name (operations relink by name when a station loads, a
    /// geometry names its wire part after itself).
    /// </summary>
    public static class SyntaxChecker
    {
        /// <summary>
        /// The prefix followed by the smallest number from 1 that makes a free name.
        /// </summary>
        public static string GetUniqueCAMName(string prefix)
        {
            HashSet<string> names = new HashSet<string>();
            CAMSetup setup = CAMSetup.Instance;
            CollectNames(setup.GeomRoot, names);
            CollectNames(setup.ToolRoot, names);
            CollectNames(setup.ProgramRoot, names);
            int number = 1;
            while (names.Contains(prefix + number))
            {
                number++;
            }
            return prefix + number;
        }

        /// <summary>
        /// A free name for a copy of the named object.
        /// </summary>
        public static string GetUniqueCAMCopyName(string name)
        {
            return GetUniqueCAMName(name + "_Copy");
        }

        private static void CollectNames(CAMGroup group, HashSet<string> names)
        {
            foreach (CAMObject child in group.Children)
            {
                names.Add(child.Name);
                CAMGroup childGroup = child as CAMGroup;
                if (childGroup != null)
                {
                    CollectNames(childGroup, names);
                }
            }
        }
    }
}
