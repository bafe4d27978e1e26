/*
 * Holds one point of a machining path: a name, a 4x4 transform matrix, a virtual-or-physical flag
 * and a list of user fields. Every constructor runs the parameterless one first, so each new point
 * starts with an empty, non-null user field list. Clone builds a new point from the name, the
 * matrix, the virtual flag and a clone of each user field.
 */
using System.Collections.Generic;
using DRAVEVIO.Robotics.Math;
namespace DRAVEVIO.Robotics.MachiningApplication
{
    /// <summary>
    /// Class CAMPoint is a base class for for points during machining.
    /// </summary>
    public class CAMPoint
    {
        /// <summary>
        /// Gets or sets the Name of this point.
        /// </summary>
        /// <value>The name of this point.</value>
        public string Name { get; set; }
        /// <summary>
        /// Transformation matrix of this point(its rotation is in EulerZYX angle representation).
        /// </summary>
        /// <value>The point transformation matrix.</value>
        public Matrix4 Mat { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether this point is a virtual or physical.
        /// </summary>
        /// <value><c>true</c> if point is virtual; otherwise, <c>false</c>.</value>
        public bool Virtual { get; set; }
        /// <summary>
        /// Gets or sets the list of user fields of this point.
        /// </summary>
        /// <value>The user fields list.</value>
        public List<UserField> UserFields { get; set; }
        /// <summary>
        /// Constructor of this CAMPoint.
        /// </summary>
        public CAMPoint()
        {
            // The other constructors chain here through this(), so they never leave UserFields
            // null.
            UserFields = new List<UserField>();
        }
        /// <summary>
        /// Initializes a new instance of the CAMPoint class.
        /// </summary>
        /// <param name="name">The name of this CAMPoint</param>
        /// <param name="translation">CAMPoint translation</param>
        /// <param name="eulerZYX">CAMPoint rotation</param>
        public CAMPoint(string name, Vector3 translation, Vector3 eulerZYX) : this()
        {
            this.Name = name;
            // Builds the transform from the translation and the Euler ZYX angles.
            this.Mat = new Matrix4(translation, eulerZYX);
        }
        /// <summary>
        /// Initializes a new instance of the CAMPoint class.
        /// </summary>
        /// <param name="name">The name of this CAMPoint</param>
        /// <param name="mat">The transformation matrix of this CAMPoint.</param>
        public CAMPoint(string name, Matrix4 mat) : this()
        {
            this.Name = name;
            this.Mat = mat;
        }
        /// <summary>
        /// Create a clone of this CAMPoint.
        /// </summary>
        /// <returns>The clone of this CAMPoint.</returns>
        public CAMPoint Clone()
        {
            CAMPoint cp = new CAMPoint();
            cp.Name = this.Name;
            cp.Mat = this.Mat;
            cp.Virtual = this.Virtual;
            // UserFields must not be null here, or the loop throws; it is only non-null by
            // default.
            foreach (UserField item in this.UserFields)
            {
                // Each field is cloned one by one, so adding to or removing from the copy's list
                // does not change this point's list.
                cp.UserFields.Add(item.Clone());
            }
            return cp;
        }
    }
}
